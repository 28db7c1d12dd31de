/*
 * Defines the factory layer that MotorVehicleFactory and TrailerFactory share: typed accessors for
 * the root, physics, 3D model, cargo, rear joint and lights pieces of a vehicle piece collection.
 * It also declares ParsedSettings, the plain options object with defaults that the base factory
 * carries.
 */
using UnityEngine;
using Zenject;
using VehicleDynamics;
using TellaDor.Vehicles;

namespace VehicleFactory
{
    /**
     * Factory interface definiton for all vehicles
     **/

    public abstract class VehicleFactory : BaseVehicleFactory
    {
        private readonly VehiclePieceCollection vehiclePieceCollection;

        protected VehicleFactory(VehiclePieceCollection pieceCollection, ParsedSettings parsedSettings, VehicleDynamics.SerializedSettings serializedSettings, DiContainer container)
            : base(pieceCollection, parsedSettings, serializedSettings, container)
        {
            vehiclePieceCollection = pieceCollection;
        }

        /// <summary>
        /// This shorter form leaves the settings to BaseVehicleFactory's defaults: a fresh
        /// ParsedSettings and no SerializedSettings.
        /// </summary>
        protected VehicleFactory(VehiclePieceCollection pieceCollection, DiContainer container)
            : base(pieceCollection, container)
        {
            vehiclePieceCollection = pieceCollection;
        }

        public BaseUserVehicle InstantiateRoot()
        {
            return vehiclePieceCollection.rootPrefab.Get<BaseUserVehicle>();
        }

        public VPPIntegration InstantiatePhysics()
        {
            return vehiclePieceCollection.physicsPrefab.Get<VPPIntegration>();
        }

        public GameObject InstantiateGraphics()
        {
            return vehiclePieceCollection.model3DPrefab.Get<GameObject>();
        }

        public CargoManager InstantiateCargo()
        {
            return vehiclePieceCollection.cargoPrefab.Get<CargoManager>();
        }

        public JointDescriptor InstantiateBehindJoint()
        {
            return vehiclePieceCollection.behindJointPrefab.Get<JointDescriptor>();
        }

        public VehicleLightsDescriptor InstantiateLights()
        {
            // A lights piece whose instantiateFrom is None returns null without calling Get, so
            // callers must handle null.
            if (vehiclePieceCollection.lightsPrefab.instantiateFrom == VehiclePiece.InstantiateFrom.None) return null;
            else return vehiclePieceCollection.lightsPrefab.Get<VehicleLightsDescriptor>();
        }
    }

    /// <summary>
    /// Plain option bag with no logic. A new instance has id 0, every driver aid off, a manual
    /// gearbox, no load at middle positions, low viscosity and the default skin.
    /// </summary>
    public class ParsedSettings
    {
        /// <summary>
        /// Separate from BaseVehicleFactory.Id, which reads the piece collection.
        /// </summary>
        public int id = 0;

        //MOTORVEHICLE SETTINGS
        public bool esp = false;
        public bool abs = false;
        public bool asr = false;
        public bool speedLimiter = false;
        public bool cruiseControl = false;
        public bool parkingSensor = false;
        public bool brakeAssistant = false;
        public bool blindSpotSensor = false;
        public bool chains = false;
        public bool inclinometer = false;

        public VehiclePhysics.Gearbox.Type gearboxType = VehiclePhysics.Gearbox.Type.Manual;
        public float loadPercentage = 0f;
        public Cargo.LoadPosition lateralLoadPosition = Cargo.LoadPosition.Middle;
        public Cargo.LoadPosition verticalLoadPosition = Cargo.LoadPosition.Middle;
        public Cargo.LoadPosition longitudinalLoadPosition = Cargo.LoadPosition.Middle;
        public Cargo.ViscosityMode viscosity = Cargo.ViscosityMode.Low;

        public VehicleMeshDescriptor.Skin.Id skin = VehicleMeshDescriptor.Skin.Id.Default;
    }
}
