/*
 * Judges manual gear changes arriving on the data bus Gear key, only with a manual gearbox and a
 * running engine. Each change reads the clutch pedal. Selecting neutral with the clutch above 0.2
 * sets clutchPressedInNeutral and schedules its reset two seconds later. Engaging a gear with the
 * clutch below 0.2 while that flag is clear fires an infraction for first or reverse, or for
 * second and up when RPM lies outside 55–80% of MaxRPM. IsInfringing returns whether the latest
 * change was flagged.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class WrongGearMXInfraction : InfractionMonobehaviour
    {
        [Inject] protected IDataBusService databus;

        private IVehicleService vehicleService;
        private IEngine engine;
        private IGearbox gearbox;
        private float clutch;
        private int gear;

        [SerializeField] private float MaxRPM = 2500f;
        private bool _infraction;
        bool clutchPressedInNeutral = false;

        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            // Components are resolved at injection time, so MainVehicle must exist then.
            engine = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            gearbox = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
            enabled = false;
        }

        public override void Init()
        {
            databus.SubscribeOnChangeValue(DataBusKey.Gear, GearChanged);
            _initialized = true;
        }

        private void GearChanged(DataBusObject dataBusObject)
        {
            // Cleared on every gear event, including those ignored below.
            _infraction = false;
            if (gearbox.IsAutomatic() || !engine.IsWorking()) return;
            gear = (int)dataBusObject.Value;

            if (!_initialized) return;

            clutch = databus.Read<float>(DataBusKey.ClutchPedal);

            // Gear 0 takes the neutral branch; negative values are grouped with gear 1 below.
            if (gear == 0)
            {
                if (clutch > 0.2f)
                {
                    clutchPressedInNeutral = true;
                    // Invoke calls WaitInfraction by name after 2 seconds, and each such neutral
                    // event schedules another reset.
                    Invoke("WaitInfraction", 2);
                }
                else
                {
                    clutchPressedInNeutral = false;
                }
            }
            else
            {
                if (clutch < 0.2f && !clutchPressedInNeutral)
                {
                    if (gear == 1 || gear < 0)
                    {
                        FireInfractionEvent();
                        _infraction = true;
                    }

                    if (gear >= 2)
                    {
                        // With the default MaxRPM of 2500, the accepted band is 1375 to 2000 RPM;
                        // e.g. shifting into third at 2100 fires.
                        if (engine.Rpm() < (MaxRPM * 0.55f) || engine.Rpm() > (MaxRPM * 0.8f))
                        {
                            FireInfractionEvent();
                            _infraction = true;
                        }
                    }
                }
            }
        }

        private void WaitInfraction()
        {
            clutchPressedInNeutral = false;
        }

        public override void Dispose()
        {
            if (_initialized)
                databus.UnsubscribeOnChangeValue(DataBusKey.Gear, GearChanged);
            base.Dispose();
        }

        public override bool IsInfringing()
        {
            return _infraction;
        }
    }
}
