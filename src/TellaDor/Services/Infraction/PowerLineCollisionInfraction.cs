/*
 * Flags the main vehicle whenever its perception controller reports power line entities. Init
 * stores the controller and creates the edge object. Once Init has run, Update polls the flag each
 * frame and passes it to the edge object, whose OnHigh handler fires the infraction.
 */
using UnityEngine;
using Perception;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class PowerLineCollisionInfraction : InfractionMonobehaviour
    {
        IVehicleService vehicleService;
        IVehiclePerceptionController _vehiclePerception;

        FilteredSignalEdge flankedPowerLineCollision;

        Vector2 vector = new Vector2(0, 180);

        [Inject]
        void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
        }

        public override void Init()
        {
            _vehiclePerception = vehicleService.MainVehicle.PerceptionController;
            flankedPowerLineCollision = new FilteredSignalEdge(0.1f, 0.1f);
            flankedPowerLineCollision.OnHigh += OnPowerLineCollisionDetected;
            _initialized = true;
        }

        private void OnPowerLineCollisionDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            if (!_initialized) return;

            // Only the perception flag is checked; no distance or angle is applied here.
            bool nearPowerLine = _vehiclePerception.HasPowerLineEntities;
            flankedPowerLineCollision.Update(nearPowerLine);
        }


        public override bool IsInfringing()
        {
            // Returns false until Init has created the edge object.
            return flankedPowerLineCollision != null && flankedPowerLineCollision.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
                flankedPowerLineCollision.OnHigh -= OnPowerLineCollisionDetected;
            base.Dispose();
        }
    }
}
