using System.Collections;
using System.Linq;
using agxCollide;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;

namespace TellaDor.Services.Audio.Managers
{
    /// <summary>
    /// Plays one collision sound for the main vehicle, then mutes further hits for 2 real seconds.
    /// </summary>
    public class AGXVehicleCollisionAudioManager : VehicleCollisionAudioManagerBase
    {
        private AlgoryxVehicleRigidbody _vehicleRigidbody;
        private bool _canPlay;

        private void OnVehicleReady()
        {
            // The cast gives null for non-Algoryx rigidbodies, and no subscription is made
            // then.
            _vehicleRigidbody = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleRigidbody>() 
                as AlgoryxVehicleRigidbody;
            _canPlay = true;
            if (_vehicleRigidbody == null)
                return;

            // Ignores sensor collisions. They should not occur in multiple seconds and some AGX vehicles 
            // (such as the SkidSteer) have multiple hundreds of colliders.
            _vehicleRigidbody.OnAlgoryxCollision += HandleOnVehicleCollision;
        }

        /// <summary>
        /// Plays a collision event for the main vehicle.
        /// </summary>
        /// <param name="geometryContact">The contact geometry.</param>
        /// <param name="tags">The tags of the geometry in collision.</param>
        private void HandleOnVehicleCollision(GeometryContact geometryContact, Tags[] tags)
        {
            // Contacts are skipped if either geometry is a sensor, so trigger volumes make no
            // sound.
            if (_canPlay
                && !geometryContact.getGeometryPair().first.isSensor()
                && !geometryContact.getGeometryPair().second.isSensor())
            {
                globalAudioService.SetSwitch(
                    DefaultCollisionMaterial().GroupName, DefaultCollisionMaterial().Name, vehicleService.MainVehicle.Model3D);
            
                AudioID id = tags.Contains(Tags.Cone)
                    ? AudioConstants.Event.Collision_Cone
                    : AudioConstants.Event.Collision;
                collisionEvent = PlayEvent(id, vehicleService.MainVehicle.Model3D);
                _canPlay = false;
                StartCoroutine(DelayNextPlay());    
            }
            
        }

        private IEnumerator DelayNextPlay()
        {
            // Realtime wait, so the cooldown is not affected by the time scale.
            yield return new WaitForSecondsRealtime(2);
            _canPlay = true;
        }

        protected override void InitManager()
        {
            base.InitManager();
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void FinalizeManager()
        {
            base.FinalizeManager();
            if (_vehicleRigidbody != null)
                _vehicleRigidbody.OnAlgoryxCollision -= HandleOnVehicleCollision;
        }
    }
}
