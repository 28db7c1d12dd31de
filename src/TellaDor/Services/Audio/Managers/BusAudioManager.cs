/*
 * Keeps the bus interior sound in step with the main vehicle. InitManager starts a passenger crowd
 * loop and an interior speed loop. Every frame a speed parameter and the ramp sound are updated.
 * The crowd intensity follows the cargo load, and a coroutine plays a cough or telephone event
 * from time to time. All events play on this object, which InitManager attaches to the vehicle
 * model. FinalizeManager stops the coroutine and the crowd loop, then calls the base finalization.
 */
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    using System.Collections;
    using UnityEngine;

    public class BusAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService vehicleService;

        ICargo cargo;
        IRampControl ramp;

        PlayingAudioId PassengersAudio = null;
        PlayingAudioId InteriorAudio = null;
        PlayingAudioId RampAudio = null;

        AudioID[] randomEvents = new[] { AudioConstants.Event.Cough, AudioConstants.Event.Telephone };

        protected override void InitManager()
        {
            // cargo must exist, because it is used here and in the coroutine without a null check.
            // ramp may be null, which UpdateRampSound allows.
            cargo = vehicleService.MainVehicle.GetComponentInVehicle<ICargo>();
            ramp = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IRampControl>();

            PassengersAudio = PlayEvent(AudioConstants.Event.Crowd_Bus_In, gameObject);
            InteriorAudio = PlayEvent(AudioConstants.Event.Interior_Velocity, gameObject);

            // This is called once before subscribing, so the crowd intensity matches the load from
            // the start and not only after the first change.
            Cargo_OnLoadChanged();
            cargo.OnLoadChanged += Cargo_OnLoadChanged;
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(vehicleService.MainVehicle.Model3D.transform, transform);

            StartCoroutine(Co_RandomEvents());
        }

        protected override void UpdateManager()
        {
            float speed = vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour();
            // The absolute speed in the range 0 to 130 km/h is mapped onto the 0–1 Velocity
            // parameter, so reversing counts as speed too.
            float velocityParameter = MathUtils.Scale(Mathf.Abs(speed), 0, 130, 0, 1);
            globalAudioService.SetValue(AudioConstants.Parameters.Velocity, velocityParameter, gameObject);

            UpdateRampSound();
        }

        private void UpdateRampSound()
        {
            if (ramp == null) return;

            // A null RampAudio means no ramp sound is playing. It is set back to null after
            // stopping, so the next ramp movement starts a new event.
            if(ramp.IsMoving && ObjectUtil.IsNull(RampAudio))
            {
                RampAudio = PlayEvent(AudioConstants.Event.Entrance_Ramp, gameObject);
            }
            else if(!ramp.IsMoving && ObjectUtil.IsNotNull(RampAudio))
            {
                StopEvent(RampAudio, true);
                RampAudio = null;
            }

        }

        private void Cargo_OnLoadChanged()
        {
            globalAudioService.SetValue(AudioConstants.Parameters.Crowd_Intensity_Bus_In, cargo.FillLevel());
        }

        private IEnumerator Co_RandomEvents()
        {
            while (true)
            {
                // Waits a random time between 30 s and 60 s times the fill level, then plays a
                // random event only if the fill level is above zero. The integer Range excludes
                // its upper bound, so the index always stays inside randomEvents.
                yield return new WaitForSeconds(Random.Range(30.0f, 60.0f * cargo.FillLevel()));
                if(cargo.FillLevel() > 0) 
                    PlayEvent(randomEvents[(Random.Range(0, randomEvents.Length))], gameObject);
            }
        }

        protected override void FinalizeManager()
        {
            StopAllCoroutines();

            if (ObjectUtil.IsNotNull(PassengersAudio))
            {
                StopEvent(PassengersAudio, true);
                PassengersAudio = null;
            }

            base.FinalizeManager();
        }
    }
}
