/*
 * Plays hydraulic sounds for a machinery blade. Lift input drives the arm channel and tilt input
 * drives the shovel channel. Each channel pairs an event handle with a flag, so its start event is
 * posted once when the input leaves zero, with direction taken from the input's sign. The channel
 * is stopped when the input returns to exactly zero. If the engine stops while either channel
 * plays, one shared stop event is posted. The components come from OnVehicleReady, so
 * UpdateManager depends on that having run.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class MachineryBladeAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;

        private IMachineryBlade _bladeController;
        private IEngine _engine;

        private PlayingAudioId _currentArmEvent;
        private bool _armIsPlaying;
        private PlayingAudioId _currentShovelEvent;
        private bool _shovelIsPlaying;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void UpdateManager()
        {
            GameObject model3D = _vehicleService.MainVehicle.Model3D;

            if (_engine.IsWorking())
            {
                // Any non-zero input counts, however small; for example, LiftInput 0.01 starts
                // Arm_Pull_On and -0.01 starts Arm_Push_On.
                if (_bladeController.LiftInput != 0f)
                {
                    if (!_armIsPlaying)
                    {
                        // Any previous arm event is stopped before the new one is posted, so two
                        // arm sounds are not started on top of each other.
                        StopEvent(_currentArmEvent);
                        _currentArmEvent = PlayEvent(_bladeController.LiftInput > 0 ?
                                                        AudioConstants.Event.Arm_Pull_On : 
                                                        AudioConstants.Event.Arm_Push_On,
                                                     model3D);
                        _armIsPlaying = true;
                    }
                }
                else
                {
                    StopEvent(ref _currentArmEvent);
                    _armIsPlaying = false;
                }

                // Tilt is handled the same way on the shovel channel: positive input gives
                // Sholve_On_Pull, and negative gives Sholve_On_Push.
                if (_bladeController.TiltInput != 0f)
                {
                    if (!_shovelIsPlaying)
                    {
                        StopEvent(_currentShovelEvent);

                        _currentShovelEvent = PlayEvent(_bladeController.TiltInput > 0 ?
                                                            AudioConstants.Event.Sholve_On_Pull :
                                                            AudioConstants.Event.Sholve_On_Push,
                                                        model3D);
                        _shovelIsPlaying = true;
                    }
                }
                else
                {
                    StopEvent(_currentShovelEvent);
                    _shovelIsPlaying = false;
                }
            }
            else
            {
                // The stop event is posted once, because both flags are cleared right after.
                if (_armIsPlaying || _shovelIsPlaying)
                {
                    PlayEvent(AudioConstants.Event.SholveArm_Stop, model3D);
                    _armIsPlaying = false;
                    _shovelIsPlaying = false;
                }
            }
        }

        private void OnVehicleReady()
        {
            _bladeController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IMachineryBlade>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
        }
    }
}
