/*
 * Drives the engine start and stop sounds, the reverse loop, and the speed and RPM parameters for
 * a lift vehicle. Each frame UpdateManager compares the ignition status with lastState from the
 * previous frame, so start and stop sounds fire on transitions rather than on every frame. The new
 * status is stored at the end. The event handles also act as once-only guards: a non-null
 * IgnitionIn or IgnitionOn blocks replays until the engine stops and they are cleared.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class LiftMotorAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService vehicleService;

        private IVehicle vehicleQuery;
        private IGearbox gearboxController;
        private IEngine engine;
        private IIgnitionController ignitionController;

        private PlayingAudioId IgnitionIn = null;
        private PlayingAudioId IgnitionOn = null;
        private PlayingAudioId IgnitionOff = null;
        private PlayingAudioId Backwards = null;

        private IgnitionState lastState = IgnitionState.Off;

        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            vehicleQuery = vehicleService.MainVehicle.Dynamics;
            ignitionController = vehicleQuery.GetInteriorComponent<IIgnitionController>();
            engine = vehicleQuery.GetInteriorComponent<IEngine>();
            gearboxController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
        }

        protected override void UpdateManager()
        {
            // Speed from 0–13 km/h and RPM from 0–2500 both map to 0–1; for example, 6.5 km/h
            // gives 0.5 and 1250 rpm gives 0.5.
            SetValue(AudioConstants.Parameters.Velocity, MathUtils.Scale(Mathf.Abs(vehicleQuery.VehicleRigidbody.SpeedInKilometersPerHour()), 0f, 13f, 0f, 1f));
            SetValue(AudioConstants.Parameters.Rpm, MathUtils.Scale(engine.Rpm(), 0, 2500, 0, 1f));

            if (engine.IsWorking())
            {
                // Start sounds play only on the frame that leaves Off, and Status Off is accepted as
                // well as Ignite.
                if (lastState == IgnitionState.Off && (ignitionController.Status == IgnitionState.Off || ignitionController.Status == IgnitionState.Ignite))
                {
                    if (ObjectUtil.IsNull(IgnitionIn))
                        IgnitionIn = PlayEvent(AudioConstants.Event.Motor_In, vehicleService.MainVehicle.Model3D);
                    if (ObjectUtil.IsNull(IgnitionOn))
                        IgnitionOn = PlayEvent(AudioConstants.Event.Motor_On, vehicleService.MainVehicle.Model3D);

                    // Clearing IgnitionOff allows Motor_Off to be posted again at the next
                    // shutdown.
                    IgnitionOff = null;
                }

                // Gear -1 is treated as reverse. The reverse loop starts once and is stopped on
                // any other gear or when the engine stops.
                if (gearboxController.Gear() == -1)
                {
                    if (ObjectUtil.IsNull(Backwards))
                        Backwards = PlayEvent(AudioConstants.Event.Reverse_On, vehicleService.MainVehicle.Model3D);
                }
                else
                {
                    StopEvent(ref Backwards);
                }
            }
            else
            {
                // Motor_Off plays only when the previous frame's status was not Off, the current
                // one is Off, and no off event has been posted since the last start.
                if (lastState != IgnitionState.Off && ignitionController.Status == IgnitionState.Off && ObjectUtil.IsNull(IgnitionOff))
                    IgnitionOff = PlayEvent(AudioConstants.Event.Motor_Off, vehicleService.MainVehicle.Model3D);

                // The start handles are nulled rather than stopped, so the next start can post
                // Motor_In and Motor_On again.
                IgnitionIn = null;
                IgnitionOn = null;
                StopEvent(ref Backwards);
            }

            // This must run last so the comparisons above see the previous frame's status.
            lastState = ignitionController.Status;
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref IgnitionOn);
            StopEvent(ref IgnitionIn);
            StopEvent(ref IgnitionOff);
            StopEvent(ref Backwards);
        }
    }
}
