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

        private TransferState ts;
        private TransferState tsCurrent;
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

        private void Update()
        {
            flankedTraction.Update(infraction);
            infraction = false;
        }

        private void TransferPosition(DataBusObject dataBusObject)
        {
            if (!_initialized) return;
            
            tsCurrent = (TransferState)dataBusObject.Value;

            if (ts == TransferState.FourH || ts == TransferState.TwoH)
            {
                if (tsCurrent == TransferState.FourL)
                {
                    infraction = vehicleRigidbody.SpeedInKilometersPerHour() > 10;
                    if (infraction)
                        FireInfractionEvent();
                }
            }
            else if (ts == TransferState.FourL)
            {
                if (tsCurrent == TransferState.FourH || tsCurrent == TransferState.TwoH)
                {
                    infraction = vehicleRigidbody.SpeedInKilometersPerHour() > 10;
                    if (infraction)
                        FireInfractionEvent();
                }
            }

            ts = tsCurrent;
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
