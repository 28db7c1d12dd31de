/*
 * Fires an infraction when the main vehicle drives above 50 km/h with its chains active. Init
 * resolves the pickup component and the rigidbody from the main vehicle. Update then feeds the
 * combined chains-and-speed condition each frame to a signal edge whose OnHigh raises the event.
 */
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class SpeedWithChainsInfraction : InfractionMonobehaviour
    {
        private IVehicleService vehicleService;
        private FilteredSignalEdge flankedChains;
        private UserVehiclePickup userVehicle;
        private IVehicleRigidbody vehicleRigidbody;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            // Update stays off until Init has resolved the components it reads.
            enabled = false;
        }

        public override void Init()
        {
            // Init dereferences MainVehicle directly, so it must be called once the main vehicle
            // is set.
            userVehicle = vehicleService.MainVehicle.GetComponentInVehicle<UserVehiclePickup>();
            vehicleRigidbody = vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            flankedChains = new FilteredSignalEdge(0.1f, 0.1f);
            flankedChains.OnHigh += OnChains;
            enabled = true;
            _initialized = true;
        }

        private void Update()
        {
            if (!_initialized) return;
            // Signed speed is compared, so only readings above 50 count, and inactive chains
            // always give false.
            bool isOverSpeed = userVehicle.activeChains && vehicleRigidbody.SpeedInKilometersPerHour() > 50f;
            flankedChains.Update(isOverSpeed);
        }

        private void OnChains()
        {
            FireInfractionEvent();
        }

        public override bool IsInfringing()
        {
            return flankedChains != null && flankedChains.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
                flankedChains.OnHigh -= OnChains;
            base.Dispose();
        }
    }
}
