/*
 * Plays hydraulic arm and shovel sounds for an excavator, driven each frame by UpdateManager. The
 * excavator and engine components are read when the vehicle service reports the main vehicle
 * ready. The boom or arm drives the arm channel, and the bucket or swing drives the shovel
 * channel. Each channel pairs an event handle with a playing flag, so a start event posts once
 * when motion begins and stops when it ends. If the engine is off while either channel plays, one
 * shared stop event is posted.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class ExcavatorShovelAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;

        private IExcavator _controller;
        private IEngine _engine;
        private float _lastVariationTime;

        private PlayingAudioId _currentArmEvent;
        private bool _armIsPlaying;
        private PlayingAudioId _currentShovelEvent;
        private bool _shovelIsPlaying;

        private bool _earthShovelPlaying;

        private GameObject _model3D;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            _controller = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IExcavator>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();

            // When either component is missing, _model3D is left unset.
            if (ObjectUtil.IsNull(_controller) || ObjectUtil.IsNull(_engine))
                return;

            _model3D = _vehicleService.MainVehicle.Model3D;
        }

        protected override void UpdateManager()
        {
            // UpdateManager has no readiness guard, so it relies on OnVehicleReady having already
            // filled _engine and _controller.
            if (_engine.IsWorking())
            {
                if (_controller.IsBoomWorking() || _controller.IsArmWorking())
                {
                    // The start sound is chosen once per motion. A boom input above 0 gives
                    // Arm_Pull_On, and 0 or below gives Arm_Push_On, even when only the arm is
                    // moving.
                    if (!_armIsPlaying)
                    {
                        StopEvent(ref _currentArmEvent);
                        _currentArmEvent = PlayEvent(_controller.GetBoomInput() > 0 ?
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

                // Bucket and swing share the shovel channel. Only the bucket input sets the
                // direction, so a swing alone with bucket input 0 plays Sholve_On_Push.
                if (_controller.IsBucketWorking() || _controller.IsSwingWorking())
                {
                    if (!_shovelIsPlaying)
                    {
                        if (ObjectUtil.IsNotNull(_currentShovelEvent))
                            StopEvent(_currentShovelEvent);

                        _currentShovelEvent = PlayEvent(
                            _controller.GetBucketInput() > 0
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
                // The stop event is posted once, because both flags are cleared immediately after.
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
