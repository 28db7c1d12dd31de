using System;
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.Algoryx;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using Zenject;

namespace VehicleDynamics.Components
{
    /// <summary>
    /// The body of an AGX vehicle: its AGX rigid body carries the model, and its speed and pose are
    /// the body's, measured each physics step. With the AGX collisions service, it tells of each
    /// contact of the body with a tagged body. Its size is the box round the body's solid
    /// colliders.
    /// </summary>
    public class AlgoryxVehicleRigidbody : BaseVehicleComponent, IVehicleRigidbody, IVehicleTransform, IVehicleSizeQuery, ICollisionable
    {
        [SerializeField] private AGXUnity.RigidBody body;

        [Inject(Optional = true)] private IAlgoryxCollisionsService collisionsService;

        public event Action<agxCollide.GeometryContact, Tags[]> OnAlgoryxCollision;

        public AGXUnity.RigidBody Rigidbody => body;
        public GameObject GameObject => gameObject;
        public List<Tags> CollisionWith { get; } = Enum.GetValues(typeof(Tags)).Cast<Tags>().ToList();

        private Vector3 lastPosition;
        private float speed;

        public event Action<CollisionData> OnVehicleCollision;
        public event Action<Collider> OnVehicleRawCollision;
        public event Action<Collider> OnVehicleTrigger;

        public Transform Transform => body != null ? body.transform : transform;
        public Vector3 Position => Transform.position;
        public Quaternion Rotation => Transform.rotation;
        public Vector3 Forward => Transform.forward;

        public override void Init()
        {
            if (body == null) body = GetComponentInChildren<AGXUnity.RigidBody>(true);
            lastPosition = Position;
            collisionsService?.AddEnterListener(this, (t, self, other, contact, tags) =>
            {
                OnAlgoryxCollision?.Invoke(contact, tags);
                return agxSDK.ContactEventListener.KeepContactPolicy.KEEP_CONTACT;
            });
        }

        /// <summary>
        /// Forward speed: the body's displacement over the step along its forward axis.
        /// </summary>
        public override void OnFixedUpdate()
        {
            Vector3 position = Position;
            speed = Vector3.Dot(position - lastPosition, Transform.forward) / Time.fixedDeltaTime;
            lastPosition = position;
        }

        public float SpeedInMeterPerSecond() => speed;

        public Vector3 Size => SolidBounds().size;

        /// <summary>
        /// The middle of the back face of the box round the solid colliders, in the body's frame.
        /// </summary>
        public Vector3 LocalBackPosition
        {
            get
            {
                Bounds bounds = SolidBounds();
                return Transform.InverseTransformPoint(bounds.center) - Vector3.forward * bounds.extents.z;
            }
        }

        private Bounds SolidBounds()
        {
            var colliders = Transform.GetComponentsInChildren<Collider>().Where(c => !c.isTrigger).ToArray();
            if (colliders.Length == 0) return new Bounds(Transform.position, Vector3.zero);
            Bounds bounds = colliders[0].bounds;
            foreach (var collider in colliders) bounds.Encapsulate(collider.bounds);
            return bounds;
        }

        public float SpeedInKilometersPerHour() => speed * 3.6f;

        /// <summary>
        /// Hangs the child (the model) off the body, at its origin.
        /// </summary>
        public void AddChildAndResetItsLocalPositionAndRotation(Transform child)
        {
            Transform.AddChildAndResetItsLocalPositionAndRotation(child);
        }

        private void OnCollisionEnter(Collision collision)
        {
            OnVehicleCollision?.Invoke(new CollisionData(collision.collider));
            OnVehicleRawCollision?.Invoke(collision.collider);
        }

        private void OnTriggerEnter(Collider other)
        {
            OnVehicleTrigger?.Invoke(other);
        }
    }
}
