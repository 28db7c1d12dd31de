/*
 * Passes a bulldozer's idle control and decelerator values into the physics controller's input
 * channel and keeps the unconverted value for readback. SetVehiclePhysics must run first; its
 * assert fails for any other controller type.
 */
using VehiclePhysics;
using VehiclePhysics.Specialized;
using UnityEngine.Assertions;

namespace VehicleDynamics {
    public class Bulldozer : IBulldozer, IVehiclePhysicsReliant {

        private VPBulldozerController bulldozerController;

        public void SetVehiclePhysics(VehiclePhysics.VehicleBase vehiclebase) {
            bulldozerController = vehiclebase as VPBulldozerController;
            Assert.IsNotNull(bulldozerController);
        }

        public bool IsContraRotating { get; set; }
        public float IdleControlInput { get; private set; }
        public float DeceleratorControlInput { get; private set; }

        public void SetIdleControlInput(float input) {
            IdleControlInput = input;
            // Idle control goes into the Raw_Cruise input slot, converted by Float2ODBII.
            bulldozerController.data.Set(VehiclePhysics.Channel.Input, (int)VPDataIndex.Variable.Raw_Cruise, input.Float2ODBII());
        }

        public void SetDeceleratorInput(float input) {
            DeceleratorControlInput = input;
            bulldozerController.data.Set(VehiclePhysics.Channel.Input, (int)VPDataIndex.Variable.Decelerator, input.Float2ODBII());
        }
    }
}
