/*
 * Plays movement sounds for the main vehicle's lifter on four axes: tilt, lift, sideshift and
 * forward shift, each with its own playing id. Every frame, an active axis passes its normalized
 * speed command to CheckSignal, which picks the event by sign, and an inactive axis has its sound
 * stopped. The events come from public fields, and forward shift uses the same event for both
 * directions.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class LifterAudioManager : BaseAudioManager
    {
        private IVehicleService _vehicleService;
        private ILifter _lifter;
        private PlayingAudioId _forkLiftAudioId;
        private PlayingAudioId _forkTiltAudioId;
        private PlayingAudioId _forkSideshiftAudioId;
        private PlayingAudioId _forkShiftAudioId;
        
        [AudioId(typeof(AudioConstants.Event))] public AudioID MovementUp;
        [AudioId(typeof(AudioConstants.Event))] public AudioID MovementDown;
        [AudioId(typeof(AudioConstants.Event))] public AudioID MovementLeft;
        [AudioId(typeof(AudioConstants.Event))] public AudioID MovementRight;
        [AudioId(typeof(AudioConstants.Event))] public AudioID MovementForwardShift;
        [AudioId(typeof(AudioConstants.Event))] public AudioID MovementTiltUp;
        [AudioId(typeof(AudioConstants.Event))] public AudioID MovementTiltDown;

        [Inject]
        public void Construct(IVehicleService vehicleService)
        {
            _vehicleService = vehicleService;
        }
        protected override void InitManager()
        {
            // Requires the main vehicle to exist when Init runs, because UpdateManager reads
            // _lifter without a null check.
            _lifter = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ILifter>();
        }

        protected override void UpdateManager()
        {
            // TILT
            if (_lifter.IsTiltActive)
            {
                CheckSignal(ref _forkTiltAudioId, _lifter.NormalizedTiltSpeedCmd, MovementTiltUp, MovementTiltDown, _vehicleService.MainVehicle.Model3D);
            }
            else
            {
                StopEvent(ref _forkTiltAudioId);
            }
            
            // LIFT
            if (_lifter.IsLiftActive)
            {
                CheckSignal(ref _forkLiftAudioId, _lifter.NormalizedLifterSpeedCmd, MovementUp, MovementDown, _vehicleService.MainVehicle.Model3D);
            }
            else
            {
                StopEvent(ref _forkLiftAudioId);
            }
            // SIDESHIFT
            if (_lifter.IsSideActive)
            {
                // A positive sideshift command plays MovementRight, and a negative one plays
                // MovementLeft.
                CheckSignal(ref _forkSideshiftAudioId, _lifter.NormalizedSideSpeedCmd, MovementRight, MovementLeft, _vehicleService.MainVehicle.Model3D);
            }
            else
            {
                StopEvent(ref _forkSideshiftAudioId);
            }
            // SHIFT
            if (_lifter.IsShiftActive)
            {
               CheckSignal(ref _forkShiftAudioId, _lifter.NormalizedShiftSpeedCmd, MovementForwardShift, MovementForwardShift, _vehicleService.MainVehicle.Model3D);
            }
            else
            {
                StopEvent(ref _forkShiftAudioId);
            }
        }

        protected override void FinalizeManager()
        {
            // Finish has already stopped these through the base list. Only these ref calls null
            // the fields, so a later Init starts new sounds instead of keeping stale ids.
            StopEvent(ref _forkLiftAudioId);
            StopEvent(ref _forkTiltAudioId);
            StopEvent(ref _forkSideshiftAudioId);
            StopEvent(ref _forkShiftAudioId);
            
            base.FinalizeManager();
        }

        private void CheckSignal(ref PlayingAudioId playingAudioId, float normalizedSignal, AudioID positiveEvent, AudioID negativeEvent, GameObject soundSource)
        {
            // A sound starts only when none is playing, so a sign change goes unheard until the
            // command is exactly 0 or the axis turns off. For example, with 0.4 and then -0.2, the
            // up sound keeps playing, and only after 0 can the down sound start.
            if (normalizedSignal > 0)
            {
                if (playingAudioId == null)
                    playingAudioId = PlayEvent(positiveEvent, soundSource);
            }
            else if (normalizedSignal < 0)
            {
                if (playingAudioId == null)
                    playingAudioId = PlayEvent(negativeEvent, soundSource);
            }
            else
                StopEvent(ref playingAudioId);
        }
    }
}
