/*
 * Drives the pickup engine sounds: the starter, the running loop, shutdown and stall. Components
 * are fetched in the vehicle-ready callback, so UpdateManager relies on that callback having run
 * first. Each frame it feeds the engine RPM, scaled from MinRpm..MaxRpm to 0..1, into Rpm_4x4. It
 * then chooses sounds from IsWorking, IsStalled and the ignition status. A handle stays non-null
 * while its sound is tracked, which stops the same event from starting twice.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class PickupIgnitionAudioManager : BaseAudioManager
    {
        [Inject]
        private VehicleDynamics.IVehicleService vehicleService;

        private PlayingAudioId IgnitionIn = null;
        private PlayingAudioId IgnitionOn = null;
        private PlayingAudioId IgnitionOff = null;
        private PlayingAudioId Stall = null;

        IVehicle vehicleQuery;
        IEngine engine;
        IIgnitionController ignitionController;

        protected override void InitManager()
        {
            this.vehicleService.SubscribeVehicleReady(this.OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            vehicleQuery = vehicleService.MainVehicle.Dynamics;
            engine = vehicleQuery.GetInteriorComponent<IEngine>();
            ignitionController = vehicleQuery.GetInteriorComponent<IIgnitionController>();
        }

        protected override void UpdateManager()
        {
            // RPM is rescaled from the engine's own MinRpm..MaxRpm range onto 0..1 for the Rpm_4x4
            // parameter.
            SetValue(AudioConstants.Parameters.Rpm_4x4, MathUtils.Scale(engine.Rpm(), engine.MinRpm, engine.MaxRpm, 0, 1f));

            if (this.engine.IsWorking())
            {
                StopEvent(ref IgnitionOff);
                if (ObjectUtil.IsNull(IgnitionOn))
                {
                    IgnitionOn = this.PlayEvent(AudioConstants.Event.Motor_On_4x4, vehicleService.MainVehicle.Model3D);
                }
                // Clearing Stall while the engine runs lets the stall sound play again on the next
                // stall; the handle is dropped without stopping the sound.
                Stall = null;
            }
            else
            {
                if (ObjectUtil.IsNotNull(IgnitionOn) && !this.engine.IsStalled())
                {
                    // A normal shutdown plays the off sound once and stops the running loop.
                    if (ObjectUtil.IsNull(IgnitionOff)) IgnitionOff = this.PlayEvent(AudioConstants.Event.Motor_Off_4x4, vehicleService.MainVehicle.Model3D);
                    StopEvent(ref this.IgnitionOn);
                }

                // When stalled, the block above leaves IgnitionOn set, so this branch stops it
                // and plays the stall sound.
                if (this.engine.IsStalled())
                {
                    if (ObjectUtil.IsNotNull(IgnitionOn))
                    {
                        // This uses the StopEvent overload without ref, so the handle is cleared
                        // by hand on the next line.
                        this.StopEvent(this.IgnitionOn);
                        this.IgnitionOn = null;
                        if (ObjectUtil.IsNull(Stall)) Stall = this.PlayEvent(AudioConstants.Event.Calado, vehicleService.MainVehicle.Model3D);
                    }
                }
            }

            // The starter sound plays only while the ignition is in Ignite and the running loop
            // has no handle. Once the engine runs, IgnitionOn is set and the else branch stops the
            // starter.
            if (ignitionController.Status == IgnitionState.Ignite && ObjectUtil.IsNull(IgnitionOn))
            {
                if (ObjectUtil.IsNull(IgnitionIn))
                {
                    IgnitionIn = PlayEvent(AudioConstants.Event.Motor_In_4x4, vehicleService.MainVehicle.Model3D);
                }
            }
            else
            {
                StopEvent(ref IgnitionIn);
            }
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref this.IgnitionOn);
            StopEvent(ref this.IgnitionIn);
        }
    }
}
