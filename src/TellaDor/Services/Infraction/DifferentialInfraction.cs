/*
 * Raises an infraction when the differential lock is engaged above 50 km/h. Inject keeps the
 * component disabled until Init has fetched the rigidbody, created the edge and subscribed to the
 * data bus DifferentialLock key. From then on, Update checks the lock flag and speed each frame
 * and feeds the result into the edge that IsInfringing reports.
 */
using TellaDor.Vehicles;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class DifferentialInfraction : InfractionMonobehaviour
    {
        [InjectAttribute] protected IDataBusService databus;

        private VehicleDynamics.IVehicleService vehicleService;
        private FilteredSignalEdge flankedTraction;
        private UserVehiclePickup userVehicle;
        private VehicleDynamics.IVehicleRigidbody vehicleRigidbody;
        /// <summary>
        /// infraction holds the previous frame's result, so an event fires only on the transition
        /// into the infringing state.
        /// </summary>
        bool infraction = false;
        bool rdlock = false;

        [InjectAttribute]
        private void Inject(VehicleDynamics.IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            enabled = false;
        }

        public override void Init()
        {
            userVehicle = vehicleService.MainVehicle.GetComponentInVehicle<UserVehiclePickup>();
            vehicleRigidbody = vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
            flankedTraction = new FilteredSignalEdge(0.0f, 0.0f);
            databus.SubscribeOnChangeValue(DataBusKey.DifferentialLock, DifferentialLock);
            enabled = true;
            _initialized = true;
        }

        private void Update()
        {
            // Example: with the lock on at 60 km/h, the event fires on the first frame only;
            // slowing to 40 km/h clears the flag, and going above 50 km/h again fires once more.
            if (rdlock && vehicleRigidbody.SpeedInKilometersPerHour() > 50)
            {
                if (!infraction)
                    FireInfractionEvent();
                infraction = true;
            }
            else
            {
                infraction = false;
            }

            flankedTraction.Update(infraction);
        }

        void DifferentialLock(DataBusObject dataBusObject)
        {
            if (!_initialized)
                return;

            // The bus value is cast directly to bool, so it must be a boxed bool.
            rdlock = (bool)dataBusObject.Value;
        }

        public override bool IsInfringing()
        {
            if (flankedTraction != null)
                return flankedTraction.RawSignal;

            return false;
        }

        public override void Dispose()
        {
            if(_initialized)
               databus.UnsubscribeOnChangeValue(DataBusKey.DifferentialLock, DifferentialLock);
            base.Dispose();
        }
    }
}
