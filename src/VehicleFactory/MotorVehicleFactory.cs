/*
 * Adds motor-vehicle pieces to VehicleFactory: fuel tank, perception, camera pivots, rearview
 * pivots, windshield and the two gadget slots. Each one is returned by calling Get on the matching
 * prefab of the motor vehicle piece collection.
 */
using TellaDor.Vehicles;
using UnityEngine;
using Zenject;
using static VehicleDynamics.Cargo;
using VehicleDynamics;
using Perception;

namespace VehicleFactory
{
    public class MotorVehicleFactory : VehicleFactory
    {
        private readonly MotorVehiclePieceCollection motorVehicle;

        public MotorVehicleFactory(MotorVehiclePieceCollection motorVehicle, ParsedSettings parsedSettings, VehicleDynamics.SerializedSettings serializedSettings, DiContainer container)
            : base(motorVehicle, parsedSettings, serializedSettings, container)
        {
            // The typed field reaches the motor-specific prefabs; the base classes keep the same
            // object under their own types.
            this.motorVehicle = motorVehicle;
        }

        public BaseFuelTank InstantiateFuelTank()
        {
            return motorVehicle.fuelTankPrefab.Get<BaseFuelTank>();
        }

        public VehiclePerceptionController InstantiatePerception()
        {
            return motorVehicle.perceptionPrefab.Get<VehiclePerceptionController>();
        }
        
        public CameraPivotDescritor InstantiateCameraPivot()
        {
            // IsPIVehicle, set on the base factory, picks the piDrivingCameraPivotPrefab pivot
            // when true and the cameraPivotPrefab one otherwise.
            if (IsPIVehicle)
            {
                return InstantiatePICameraPivot();
            }
            else
            {
                return InstantiateStudentCameraPivot();
            }
        }

        private CameraPivotDescritor InstantiateStudentCameraPivot()
        {
            return motorVehicle.cameraPivotPrefab.Get<CameraPivotDescritor>();
        }

        private CameraPivotDescritor InstantiatePICameraPivot()
        {
            return motorVehicle.piDrivingCameraPivotPrefab.Get<CameraPivotDescritor>();
        }

        public GameObject InstantiateRearviewPivots()
        {
            return motorVehicle.rearviewPivotsPrefab.Get<GameObject>();
        }

        public WindshieldManager InstantiateWindshield()
        {
            return motorVehicle.windshieldPrefab.Get<WindshieldManager>();
        }

        public SaltSpreaderHandler InstantiateSaltSpreader()
        {
            // Reads the same gadget1Prefab as InstantiateGadget1Prefab, but asks for a
            // SaltSpreaderHandler instead of a Transform.
            return motorVehicle.gadget1Prefab.Get<SaltSpreaderHandler>();
        }

        public Transform InstantiateGadget0Prefab()
        {
            return motorVehicle.gadget0Prefab.Get<Transform>();
        }

        public Transform InstantiateGadget1Prefab()
        {
            return motorVehicle.gadget1Prefab.Get<Transform>();
        }

        //UGV Factory
        public Fork InstantiateFork()
        {
            // Fork, Chains, Spreader and InstantiateGadget0Prefab all draw on gadget0Prefab and
            // differ only in the type requested from Get.
            return motorVehicle.gadget0Prefab.Get<Fork>();
        }
        public Chains InstantiateChains()
        {
            return motorVehicle.gadget0Prefab.Get<Chains>();
        }
        //UGV Factory

        //DEPOSIT Factory
        public Spreader InstantiateSpreader()
        {
            return motorVehicle.gadget0Prefab.Get<Spreader>();
        }
        //DEPOSIT Factory
    }
}
