/*
 * Fires an infraction when the transfer is shifted into or out of four-wheel low above 10 km/h.
 * Transfer states come from the data bus. TransferPosition compares each new state with the
 * previous one and fires directly on a fast shift between FourL and either FourH or TwoH. It also
 * sets a flag that Update feeds once to a signal edge and then clears, so IsInfringing reflects
 * only that one-frame pulse.
 */
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class TransferBoxInfraction : InfractionMonobehaviour
    {
        [Inject]
        protected IDataBusService databus;

        private IVehicleService vehicleService;
        private FilteredSignalEdge flankedTraction;

        private UserVehiclePickup userVehicle;
        private IVehicleRigidbody vehicleRigidbody;

        private TransferState lastTransferState;
        private TransferState currentTransferState;
        bool infraction = false;


        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            enabled = false;
        }

        public override void Init()
        {
            userVehicle = vehicleService.MainVehicle.GetComponentInVehicle<UserVehiclePickup>();
            vehicleRigidbody = vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            flankedTraction = new FilteredSignalEdge(0, 0);
            databus.SubscribeOnChangeValue(DataBusKey.Transfer, TransferPosition);
            enabled = true;
            _initialized = true;
        }

        /// <summary>
        /// No _initialized guard here; Update relies on enabled staying false until Init has
        /// created flankedTraction.
        /// </summary>
        private void Update()
        {
            flankedTraction.Update(infraction);
            infraction = false;
        }

        private void TransferPosition(DataBusObject dataBusObject)
        {
            if (!_initialized) return;
            
            currentTransferState = (TransferState)dataBusObject.Value;

            // e.g. FourH to FourL at 12 km/h fires, FourL to TwoH at 8 km/h does not, and FourH to
            // TwoH is not checked at all.
            if (lastTransferState == TransferState.FourH || lastTransferState == TransferState.TwoH)
            {
                if (currentTransferState == TransferState.FourL)
                {
                    // Signed speed, strictly above 10 km/h.
                    infraction = vehicleRigidbody.SpeedInKilometersPerHour() > 10;
                    if (infraction)
                        FireInfractionEvent();
                }
            }
            else if (lastTransferState == TransferState.FourL)
            {
                if (currentTransferState == TransferState.FourH || currentTransferState == TransferState.TwoH)
                {
                    infraction = vehicleRigidbody.SpeedInKilometersPerHour() > 10;
                    if (infraction)
                        FireInfractionEvent();
                }
            }

            // Stored on every value, so the next change is always compared with the latest state.
            lastTransferState = currentTransferState;
        }

        public override bool IsInfringing()
        {
            return flankedTraction != null && flankedTraction.RawSignal;
        }

        public override void Dispose()
        {
            if (_initialized)
                databus.UnsubscribeOnChangeValue(DataBusKey.Transfer, TransferPosition);
            base.Dispose();
        }
    }
}
