using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The lockable differentials of an off-road vehicle: the front and rear axle locks lock the
    /// physics controller's axle differential while either is on, the longitudinal lock its
    /// centre differential.
    /// </summary>
    public class DifferentialLock : MonoBehaviour, IDifferentialLock, IVehiclePhysicsReliant
    {
        private VPVehicleController controller;

        public bool FrontLock { get; private set; }
        public bool RearLock { get; private set; }
        public bool LongLock { get; private set; }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            controller = vehiclebase as VPVehicleController;
        }

        public void SetFronLockActive(bool active)
        {
            FrontLock = active;
            Apply();
        }

        public void SetRearLockActive(bool active)
        {
            RearLock = active;
            Apply();
        }

        public void SetLongLockActive(bool active)
        {
            LongLock = active;
            Apply();
        }

        private void Apply()
        {
            if (controller == null) return;
            controller.differential.type = FrontLock || RearLock ? Differential.Type.Locked : Differential.Type.Open;
            controller.centerDifferential.type = LongLock ? Differential.Type.Locked : Differential.Type.Open;
        }
    }
}
