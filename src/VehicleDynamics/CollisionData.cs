using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// A collision of the vehicle's body: the collider it hit.
    /// </summary>
    public class CollisionData
    {
        public Collider LastContactedCollider { get; private set; }

        public CollisionData(Collider lastContactedCollider)
        {
            LastContactedCollider = lastContactedCollider;
        }
    }
}
