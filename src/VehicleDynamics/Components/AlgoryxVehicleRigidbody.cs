using System;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.Components
{
    /// <summary>
    /// The body of an AGX vehicle: its AGX rigid body carries the model, and its speed and pose are
    /// the body's, measured each physics step.
    /// </summary>
    public class AlgoryxVehicleRigidbody : BaseVehicleComponent, IVehicleRigidbody, IVehicleTransform
    {
        [SerializeField] private AGXUnity.RigidBody body;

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
