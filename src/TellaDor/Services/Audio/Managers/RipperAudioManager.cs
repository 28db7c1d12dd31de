/*
 * Plays the ripper's hydraulic sound while its lift or tilt input is non-zero and the engine is
 * running. Each axis has its own event handle and playing flag. When the engine stops while either
 * axis was playing, one Stabilizer_Off plays. Components and the model are cached in the
 * vehicle-ready callback. The playing flags stop a sound from restarting every frame while its
 * input stays non-zero.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class RipperAudioManager : BaseAudioManager
    {
        [Inject]
        private VehicleDynamics.IVehicleService _vehicleService;

        private VehicleDynamics.IRipper _ripperController;

        private VehicleDynamics.IEngine _engine;

        private float _lastVariationTime;

        private PlayingAudioId _currentLiftEvent;
        private bool _liftIsPlaying;

        private PlayingAudioId _currentTiltEvent;
        private bool _tiltIsPlaying;

        private bool _earthShovelPlaying;

        private GameObject _model3D;



        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            _ripperController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IRipper>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            _model3D = _vehicleService.MainVehicle.Model3D;
        }


        protected override void UpdateManager()
        {

            if (_engine.IsWorking())
            {
                if (_ripperController.LiftInput != 0)
                {
                    if (!_liftIsPlaying)
                    {
                        // Any earlier lift handle is stopped before a new event starts, so at most
                        // one lift sound is tracked.
                        if (ObjectUtil.IsNotNull(_currentLiftEvent)) StopEvent(_currentLiftEvent, true);
                        _currentLiftEvent = PlayEvent(AudioConstants.Event.Stabilizer_On, _model3D);
                        _liftIsPlaying = true;
                    }
                }
                else
                {
                    // Releasing the input stops the lift sound without playing an off sound.
                    StopEvent(ref _currentLiftEvent);
                    _liftIsPlaying = false;
                }

                if (_ripperController.TiltInput != 0)
                {
                    if (!_tiltIsPlaying)
                    {
                        // Same as the lift path: any earlier tilt handle is stopped before a new
                        // tilt event starts.
                        StopEvent(ref _currentTiltEvent);
                        _currentTiltEvent = PlayEvent(AudioConstants.Event.Stabilizer_On, _model3D);
                        _tiltIsPlaying = true;
                    }
                }
                else
                {
                    StopEvent(ref _currentTiltEvent);
                    _tiltIsPlaying = false;
                }
            }
            else
            {

                // Both flags are cleared right after Stabilizer_Off, so it plays once per engine
                // stop even when both axes were active.
                if (_liftIsPlaying ||
                    _tiltIsPlaying)
                {
                    PlayEvent(AudioConstants.Event.Stabilizer_Off, _model3D);
                    _liftIsPlaying = false;
                    _tiltIsPlaying = false;
                }
            }

        }


    }
}
