/*
 * Plays fork sounds for the main vehicle's AGX lifter. Fork collisions give a hit or cone sound,
 * at most one every two seconds, and a sliding loop plays while the fork touches the ground and
 * the vehicle moves. The lifter events hooked in OnVehicleReady only set flags, and UpdateManager
 * turns those flags into starting and stopping the loop each frame.
 */
using System.Collections;
using System.Linq;
using agxCollide;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Audio.Managers
{
    public class AGXForkCollisionAudioManager : VehicleCollisionAudioManagerBase
    {
        private ILifterAGX _lifter;
        private bool _canPlay;
        private IVehicleRigidbody _vehicleRigidbody;
        private bool _forkIsTouchingGround;
        private GameObject _forkIsTouchingGroundGameObject;
        private PlayingAudioId _forkOnGroundAudio;
        private GameObject _source;

        private void OnVehicleReady()
        {
            _lifter = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ILifterAGX>();
            _vehicleRigidbody = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleRigidbody>();
            _source = vehicleService.MainVehicle.Model3D;
            _canPlay = true;
            _lifter.OnForkCollision += HandleOnForkCollision;
            _lifter.OnForkTouchingGround += HandleOnForkTouchingGround;
            _lifter.OnForkIsNotTouchingGround += HandleOnForkIsNotTouchingGround;
        }

        private void HandleOnForkIsNotTouchingGround()
        {
            _forkIsTouchingGround = false;
        }

        private void HandleOnForkTouchingGround(GameObject source)
        {
            _forkIsTouchingGround = true;
            _forkIsTouchingGroundGameObject = source;
        }

        private void HandleOnForkCollision(GameObject collisionSource, GeometryContact geometryContact, Tags[] tags)
        {
            if (_canPlay)
            {
                // The switch is set on the vehicle model, but the event plays on the object that
                // was hit.
                globalAudioService.SetSwitch(
                    DefaultCollisionMaterial().GroupName, DefaultCollisionMaterial().Name, 
                    vehicleService.MainVehicle.Model3D);
                AudioID id = tags.Contains(Tags.Cone) ? AudioConstants.Event.Collision_Cone :
                        AudioConstants.Event.Hit_Fork;
                collisionEvent = PlayEvent(id, collisionSource);
                _canPlay = false;
                StartCoroutine(DelayNextPlay());
            }
        }

        private IEnumerator DelayNextPlay()
        {
            // A real-time wait, so the two-second throttle ignores Time.timeScale.
            yield return new WaitForSecondsRealtime(2);
            _canPlay = true;
        }

        protected override void InitManager()
        {
            base.InitManager();
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void UpdateManager()
        {
            // The flag stays false until the lifter reports ground contact, so _vehicleRigidbody
            // is not read before OnVehicleReady sets it.
            if (_forkIsTouchingGround && _vehicleRigidbody.SpeedInMeterPerSecond() > 0.01f)
            {
                // The loop starts once per contact. If the post returns null, as it does with no
                // bank loaded, it is tried again next frame.
                if (_forkOnGroundAudio == null)
                    _forkOnGroundAudio = PlayEvent(AudioConstants.Event.Fork_Slide_On, _forkIsTouchingGroundGameObject);
            }
            else
            {
                // The ref overload clears the field, so the next contact with motion starts a
                // fresh loop.
                StopEvent(ref _forkOnGroundAudio);
            }
        }

        protected override void FinalizeManager()
        {
            base.FinalizeManager();
            // Relies on OnVehicleReady having set _lifter.
            _lifter.OnForkCollision -= HandleOnForkCollision;
            _lifter.OnForkTouchingGround -= HandleOnForkTouchingGround;
            _lifter.OnForkIsNotTouchingGround -= HandleOnForkIsNotTouchingGround;
        }
    }
}
