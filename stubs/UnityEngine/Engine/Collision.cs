// Stand-in for UnityEngine.Collision and ContactPoint: collision data handed to OnCollision* messages (engine stand-in, not the engine's code).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collision
    {
        private readonly List<ContactPoint> contactList = new List<ContactPoint>();

        public Collision() { }
        public Collision(Collider collider, Vector3 relativeVelocity, Vector3 impulse, params ContactPoint[] contacts)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
            this.impulse = impulse;
            contactList.AddRange(contacts);
        }

        public Collider collider { get; }
        public Vector3 relativeVelocity { get; }
        public Vector3 impulse { get; }
        public GameObject gameObject => collider == null ? null : collider.gameObject;
        public int contactCount => contactList.Count;
        public ContactPoint[] contacts => contactList.ToArray();
        public ContactPoint GetContact(int index) => contactList[index];
    }

    public struct ContactPoint
    {
        public ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider, float separation)
        {
            this.point = point; this.normal = normal; this.thisCollider = thisCollider; this.otherCollider = otherCollider; this.separation = separation;
        }
        public Vector3 point { get; }
        public Vector3 normal { get; }
        public Collider thisCollider { get; }
        public Collider otherCollider { get; }
        public float separation { get; }
    }
}
