using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    /// <summary>
    /// Base for the managers that sound the vehicle's collisions: the vehicle service, the last
    /// collision event, and the material switch set before a hit is posted.
    /// </summary>
    public abstract class VehicleCollisionAudioManagerBase : BaseAudioManager
    {
        [Inject] protected IVehicleService vehicleService;
        [SerializeField] private CollisionMaterial defaultCollisionMaterial = CollisionMaterial.Concrete;

        protected PlayingAudioId collisionEvent;

        /// <summary>
        /// The switch of the material the vehicle hits when nothing tells otherwise.
        /// </summary>
        protected AudioGroupID DefaultCollisionMaterial()
        {
            return new AudioGroupID(defaultCollisionMaterial.ToString(), nameof(CollisionMaterial));
        }
    }
}
