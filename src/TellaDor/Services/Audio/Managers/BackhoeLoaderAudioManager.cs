/*
 * Drives one pair of on/off hydraulic sounds on the main backhoe from two sources, moving
 * stabilizers and a non-zero sideshift input, while ignition is on and not blocked. Each source
 * has its own playing flag. A source that starts plays the on sound, and the off sound plays only
 * when the last active source stops or ignition goes off or is blocked. The returned ids are not
 * kept, but the base class tracks them, so Finish still stops them.
 */
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class BackhoeLoaderAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;
        private IStabilizers _stabilizersController;
        private IIgnitionController _ignitionController;
        private PlayingAudioId _currentArmEvent;
        private bool _stabilizersPlaying;
        private PlayingAudioId _currentShovelEvent;
        private ExcavatorControl _excavatorController;
        private bool _sideshiftPlaying;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            _stabilizersController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IStabilizers>();
            _excavatorController = _vehicleService.MainVehicle.GetComponentInVehicle<ExcavatorControl>();
            _ignitionController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IIgnitionController>();
        }

        protected override void UpdateManager()
        {
            GameObject model3D = _vehicleService.MainVehicle.Model3D;
            // Needs OnVehicleReady to have set _ignitionController and _excavatorController; only
            // the stabilizers controller is null-checked.
            if (_ignitionController.Status == IgnitionState.Off || _ignitionController.IsBlocked)
            {
                if (_stabilizersPlaying || _sideshiftPlaying)
                {
                    // One off sound covers both sources, and both flags reset, so turning back on
                    // restarts them.
                    PlayEvent(AudioConstants.Event.Stabilizer_Off, model3D);
                    _stabilizersPlaying = false;
                    _sideshiftPlaying = false;
                }
            }
            else
            {
                // Stabilizers. Some backhoe vehicles have legs, while others have wheels and others don't have any.
                if (_stabilizersController != null && _stabilizersController.IsMoving())
                {
                    if (!_stabilizersPlaying)
                    {
                        PlayEvent(AudioConstants.Event.Stabilizer_On, model3D);
                        _stabilizersPlaying = true;
                    }
                }
                else
                {
                    // Example: stabilizers start (on sound), sideshift starts (on sound again),
                    // stabilizers stop while sideshift is still flagged (no off sound), sideshift
                    // stops (off sound).
                    if (!_sideshiftPlaying && _stabilizersPlaying)
                        PlayEvent(AudioConstants.Event.Stabilizer_Off, model3D);
                    _stabilizersPlaying = false;
                }
            
                // Sideshift. Not all backhoe vehicles have a sideshifter.
                if (_excavatorController.sideshiftInput != 0)
                {
                    if (!_sideshiftPlaying)
                    {
                        PlayEvent(AudioConstants.Event.Stabilizer_On, model3D);
                        _sideshiftPlaying = true;
                    }
                }
                else
                {
                    if (!_stabilizersPlaying && _sideshiftPlaying)
                        PlayEvent(AudioConstants.Event.Stabilizer_Off, model3D);
                    _sideshiftPlaying = false;
                }
            }
        }
    }
}
