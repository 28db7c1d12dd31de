/*
 * Plays dumper bucket arm sounds each frame from the DumperControl and engine state. InitManager
 * registers OnVehicleReady, which looks up both components. UpdateManager starts a pull or push
 * event when the bucket begins to move with the engine running, and stops it when the bucket
 * halts. It plays a stop sound if the engine stops while a movement sound is active.
 * _bucketIsPlaying records whether a movement sound is active, so each movement starts only one
 * event.
 */
using VehicleDynamics;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    using UnityEngine;

    class DumperBucketAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService _vehicleService;

        private DumperControl _controller;
        private IEngine _engine;

        private float _inactivityOffset = 0.1f;
        private float _lastVariationTime = 0;

        private PlayingAudioId _currentBucketEvent;
        private bool _bucketIsPlaying;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            _controller = _vehicleService.MainVehicle.GetComponentInVehicle<DumperControl>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
        }

        protected override void FinalizeManager()
        {
           
        }

        /// <summary>
        /// This depends on OnVehicleReady having set _engine and _controller before the first call.
        /// </summary>
        protected override void UpdateManager()
        {
            GameObject chassis = _vehicleService.MainVehicle.Model3D;

            if (_engine.IsWorking())
            {
                if (IsBucketMoving())
                {
                    if (!_bucketIsPlaying)
                    {
                        if (ObjectUtil.IsNotNull(_currentBucketEvent))
                            StopEvent(_currentBucketEvent, true);

                        // Positive input picks the pull event; zero or negative input picks the
                        // push event. The direction is fixed when the movement starts, because
                        // _bucketIsPlaying blocks a restart while the bucket is still moving.
                        _currentBucketEvent = PlayEvent(_controller.input > 0 ? AudioConstants.Event.Arm_Pull_On : AudioConstants.Event.Arm_Push_On, chassis);
                        _bucketIsPlaying = true;
                    }
                }
                else
                {
                    if (ObjectUtil.IsNotNull(_currentBucketEvent))
                        StopEvent(_currentBucketEvent, true);

                    _bucketIsPlaying = false;
                }
            }
            else
            {
                if (_bucketIsPlaying)
                {
                    PlayEvent(AudioConstants.Event.SholveArm_Stop, chassis);
                    _bucketIsPlaying = false;
                }
            }
            
        }

        private bool IsBucketMoving()
        {
            // The position must be strictly between 0 and 1. At either end, for example at
            // position 1 with input still held, the bucket counts as not moving.
            return _controller.input != 0 && _controller.position > 0 && _controller.position < 1;
        } 
    }
}
