using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The driving aids' switches: ABS, traction control (ASR) and stability control (ESP) on or
    /// off, and the differential lock, which locks the physics controller's axle differential.
    /// </summary>
    public class Aids : MonoBehaviour, IAids, IVehiclePhysicsReliant
    {
        private VPVehicleController controller;

        public bool IsAbsActive { get; private set; } = true;
        public bool IsAsrActive { get; private set; } = true;
        public bool IsEspActive { get; private set; } = true;
        public bool IsDifferentialLockActive { get; private set; }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            controller = vehiclebase as VPVehicleController;
        }

        public void SetAbsActive(bool active) => IsAbsActive = active;

        public void SetAbsInput(bool input) => IsAbsActive = input;

        public void SetAsrActive(bool active) => IsAsrActive = active;

        public void SetEspActive(bool active) => IsEspActive = active;

        public void SetDifferentialLockActive(bool active)
        {
            IsDifferentialLockActive = active;
            if (controller != null) controller.differential.type = active ? Differential.Type.Locked : Differential.Type.Open;
        }
    }
}
