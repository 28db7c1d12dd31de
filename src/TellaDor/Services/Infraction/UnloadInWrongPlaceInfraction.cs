/*
 * Fires an infraction when the vehicle's cargo manager reports unloading while it is not in the
 * right zone. Init looks that manager up on the main vehicle. Only if it exists does Init build
 * the signal edge and enable the component. Update then feeds the wrong-zone condition to the
 * edge, whose OnHigh raises the event.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class UnloadInWrongPlaceInfraction : InfractionMonobehaviour
    {
        private float prevCargo;

        private FilteredSignalEdge flankedUnloadInWrongPlace;

        private IVehicleService vehicleService;
        private DeformableTerrainsCargoManager DMCargoManager;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
        }

        public override void Init()
        {
            DMCargoManager = vehicleService.MainVehicle.GetComponentInVehicle<DeformableTerrainsCargoManager>();
            
            // A vehicle without this component stays uninitialized: the edge stays null,
            // IsInfringing returns false and Dispose skips unsubscribing.
            if (DMCargoManager == null) return;

            flankedUnloadInWrongPlace = new FilteredSignalEdge(0, 0);
            flankedUnloadInWrongPlace.OnHigh += OnUnloadInWrongPlaceDetected;
            enabled = true;
            _initialized = true;
        }

        private bool InUnloadingInWrongZone()
        {
            // Both parts must hold; unloading in the right zone, or being outside it without
            // unloading, gives false.
            return DMCargoManager.IsUnloading && !DMCargoManager.IsInRightZone();
        }

        private void OnUnloadInWrongPlaceDetected()
        {
            FireInfractionEvent();
        }

        private void Update()
        {
            // The component is not disabled at injection, so Update runs from the start; this
            // guard keeps it off DMCargoManager until Init succeeds.
            if (!_initialized)
            {
                return;
            }
            else
            {
                bool unloadInWrongPlace = InUnloadingInWrongZone();
                flankedUnloadInWrongPlace.Update(unloadInWrongPlace);
            }
        }

        public override bool IsInfringing()
        {
            return flankedUnloadInWrongPlace != null && flankedUnloadInWrongPlace.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized && flankedUnloadInWrongPlace != null)
                flankedUnloadInWrongPlace.OnHigh -= OnUnloadInWrongPlaceDetected;
            base.Dispose();
        }
    }
}
