/*
 * Plays the parking sensor beep and the reverse sound while the engine is running in a negative
 * gear. The beep's Distance parameter rises as an obstacle gets closer within a range of 3.
 * InitManager caches the perception controller, engine and gearbox and stores each sensor
 * activation change in activated. UpdateManager then checks these every frame to start and stop
 * the two sounds.
 */
using Perception;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ParkingSensorAudioManager : BaseAudioManager
    {
        [Inject]
        private VehicleDynamics.IVehicleService vehicleService;

        private PlayingAudioId ParkingSound = null;
        private PlayingAudioId ReverseSound = null;

        private IVehiclePerceptionController vehiclePerception;
        IGearbox gearbox;
        IVehicle vehicle;
        IEngine engine;

        private bool activated;

        protected override void InitManager()
        {
            vehiclePerception = vehicleService.MainVehicle.PerceptionController;
            vehicle = vehicleService.MainVehicle.Dynamics;
            engine = vehicle.GetInteriorComponent<IEngine>();
            gearbox = vehicle.GetInteriorComponent<IGearbox>();
            vehiclePerception.OnParkingSensorActivated += OnParkingSensorActivate;
        }

        protected override void UpdateManager()
        {
            // Outside the range of 3, or with the sensor turned off, the beep stops whatever gear
            // is engaged.
            if (vehiclePerception.DistanceDetectedInParkingSensor > 3f || !activated)
            {
                StopEvent(ref ParkingSound);
            }

            if (engine.IsWorking() && gearbox.Gear() < 0)
            {

                // Maps a distance of 0..3 to a parameter of 1..0. A distance of 1.5 gives 0.5, and
                // 0 gives 1. Distances beyond 3 give negative values, for example 4 gives about
                // -0.33.
                SetValue(AudioConstants.Parameters.Distance, 1 - vehiclePerception.DistanceDetectedInParkingSensor / 3f);

                // The start check reads IsParkingSensorActivated directly, while the stop check
                // above uses the cached activated flag.
                if (ObjectUtil.IsNull(this.ParkingSound) && vehiclePerception.DistanceDetectedInParkingSensor <= 3f && vehiclePerception.IsParkingSensorActivated)
                {
                    this.ParkingSound = base.PlayEvent(AudioConstants.Event.Sensor_Park_On);
                }

                if (ObjectUtil.IsNull(this.ReverseSound))
                {
                    this.ReverseSound = PlayEvent(AudioConstants.Event.Reverse_On);
                }
            }
            else
            {
                // Leaving reverse, or the engine stopping, silences both the beep and the reverse
                // sound.
                StopEvent(ref this.ParkingSound);
                StopEvent(ref this.ReverseSound);
            }
        }


        private void OnParkingSensorActivate(bool activate)
        {
            this.activated = activate;
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref this.ParkingSound);
            // Unsubscribes only when InitManager got far enough to cache the perception
            // controller.
            if (this.vehiclePerception != null)
                this.vehiclePerception.OnParkingSensorActivated -= OnParkingSensorActivate;
        }
    }
}
