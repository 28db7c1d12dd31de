// Stand-in for the vehicle physics package's CollisionChecker: the collision watcher of a machine part: it keeps the first contact's point and normal (zero once the contact ends) and raises OnCollision.
using System;
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    /// <summary>
    /// Watches a machine part's collider: on each contact it keeps the first contact's point and
    /// normal, and on leaving it clears them to zero; either way OnCollision fires.
    /// </summary>
    public class CollisionChecker : MonoBehaviour
    {
        public event Action OnCollision;

        public Vector3 CollisionPoint { get; private set; }
        public Vector3 CollisionNormal { get; private set; }

        private void OnCollisionStay(Collision collision)
        {
            if (collision.contactCount == 0) return;
            var contact = collision.GetContact(0);
            CollisionPoint = contact.point;
            CollisionNormal = contact.normal;
            OnCollision?.Invoke();
        }

        private void OnCollisionExit(Collision collision)
        {
            CollisionPoint = Vector3.zero;
            CollisionNormal = Vector3.zero;
            OnCollision?.Invoke();
        }
    }
}
