/*
 * Plays hydraulic arm and shovel sounds for an excavator that has an openable front bucket, driven
 * each frame by UpdateManager. OnVehicleReady looks up the bucket, excavator and engine components
 * once the vehicle service reports the main vehicle ready, and keeps the model the sounds are
 * attached to. Each sound channel, arm and shovel, pairs an event handle with a playing flag. A
 * start event is therefore posted only on the frame a motion begins, and stopped when it ends.
 * When the engine is off and either channel was playing, one shared stop event is posted and both
 * flags are cleared.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ExcavatorLoaderShovelAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;

        private IExcavatorOpenableBucket _excavatorOpenableBucket;
        private IExcavator _excavator;
        private IEngine _engine;
        private float _lastVariationTime;
        private float _inactivityOffset = 0.2f;

        private PlayingAudioId _currentArmEvent;
        private bool _armIsPlaying;
        private PlayingAudioId _currentShovelEvent;
        private bool _shovelIsPlaying;

        private bool _earthShovelPlaying;

        private GameObject _model3D;

        protected override void InitManager()
        {
            // Component lookup waits for OnVehicleReady; until it runs the component fields stay
            // null and UpdateManager returns at its guard.
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            _excavatorOpenableBucket = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IExcavatorOpenableBucket>();
            _excavator = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IExcavator>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();

            // Without a bucket or an engine, _model3D stays unset and UpdateManager plays nothing.
            if (ObjectUtil.IsNull(_excavatorOpenableBucket) || ObjectUtil.IsNull(_engine))
                return;

            _model3D = _vehicleService.MainVehicle.Model3D;
        }

        protected override void UpdateManager()
        {
            // Frames before the vehicle is ready, or on a vehicle with no bucket or engine, do
            // nothing.
            if (ObjectUtil.IsNull(_excavatorOpenableBucket) || ObjectUtil.IsNull(_engine))
                return;

            if (_engine.IsWorking())
            {
                if (_excavator.IsBoomWorking() || _excavator.IsArmWorking())
                {
                    // The flag makes the start event fire once per motion, and later frames of the
                    // same motion skip this block. Direction is read only at the start: boom input
                    // 0.4 picks Arm_Pull_On, while -0.4 or 0 picks Arm_Push_On. Reversing
                    // mid-motion keeps the first sound.
                    if (!_armIsPlaying)
                    {
                        StopEvent(ref _currentArmEvent);
                        _currentArmEvent = PlayEvent(_excavator.GetBoomInput() > 0 ?
                                                        AudioConstants.Event.Arm_Pull_On : 
                                                        AudioConstants.Event.Arm_Push_On,
                                                     _model3D);
                        _armIsPlaying = true;
                    }
                }
                else
                {
                    StopEvent(ref _currentArmEvent);
                    _armIsPlaying = false;
                }

                // Bucket opening, bucket curl and swing all share the shovel channel. Pull is
                // chosen if either the bucket input or the front bucket input is positive.
                if (_excavatorOpenableBucket.IsBucketOpeningWorking() || _excavator.IsBucketWorking() || _excavator.IsSwingWorking())
                {
                    if (!_shovelIsPlaying)
                    {
                        if (ObjectUtil.IsNotNull(_currentShovelEvent))
                            StopEvent(_currentShovelEvent);

                        _currentShovelEvent = PlayEvent(
                            _excavator.GetBucketInput() > 0 || _excavatorOpenableBucket.GetFrontBucketInput() > 0
                                ? AudioConstants.Event.Sholve_On_Pull
                                : AudioConstants.Event.Sholve_On_Push, 
                            _model3D);

                        _shovelIsPlaying = true;
                    }
                }
                else
                {
                    if (ObjectUtil.IsNotNull(_currentShovelEvent))
                        StopEvent(_currentShovelEvent);

                    _shovelIsPlaying = false;
                }
            }
            else
            {
                // With the engine off, the arm and shovel handles are not stopped here. Only the
                // shared stop event is posted, and only once, because the flags are cleared right
                // after.
                if (_armIsPlaying || _shovelIsPlaying)
                {
                    PlayEvent(AudioConstants.Event.SholveArm_Stop, _model3D);
                    _armIsPlaying = false;
                    _shovelIsPlaying = false;
                }
            }
        }
    }
}
