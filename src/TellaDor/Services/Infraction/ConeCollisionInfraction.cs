/*
 * Turns the perception controller's cone-collision notifications into infractions. Init subscribes
 * OnCollision to that event, builds a signal edge, attaches its OnHigh and then sets _initialized.
 * Each later notification calls FireInfractionEvent directly, so every reported cone hit is
 * raised, with no filtering in this class.
 */
using UnityEngine;
using Zenject;
using Perception;

namespace TellaDor.Services.Infraction
{
    public class ConeCollisionInfraction : InfractionMonobehaviour
    {
        private VehicleDynamics.IVehicleService vehicleService;

        private IVehiclePerceptionController _vehiclePerception;

        private FilteredSignalEdge flankedConeCollision;

        [InjectAttribute]
        private void Inject(VehicleDynamics.IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
        }

        public override void Init()
        {
            _vehiclePerception = vehicleService.MainVehicle.PerceptionController;
            _vehiclePerception.OnConeCollision += OnCollision;
            flankedConeCollision = new FilteredSignalEdge(0.1f, 0.1f);
            flankedConeCollision.OnHigh += OnConeCollisionDetected;
            _initialized = true;
        }

        private void OnConeCollisionDetected()
        {
            FireInfractionEvent();
        }

        private void OnCollision()
        {
            // Notifications arriving before Init has finished are dropped.
            if (!_initialized)
                return;

            OnConeCollisionDetected();
        }
        public override bool IsInfringing()
        {
            if (flankedConeCollision != null)
                return flankedConeCollision.RawSignal;

            return false;
        }

        public override void Dispose()
        {
            // The edge handler is detached only after Init; the perception handler is checked
            // separately, based on whether the controller was obtained.
            if (_initialized)
                flankedConeCollision.OnHigh -= OnConeCollisionDetected;

            if (ObjectUtil.IsNotNull(_vehiclePerception))
                _vehiclePerception.OnConeCollision -= OnCollision;

            base.Dispose();
        }
    }
}
