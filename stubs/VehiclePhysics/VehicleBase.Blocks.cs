// Stand-in for the vehicle physics package's VehicleBase, its drivetrain side: the wheel blocks, the physics
// step and collision hooks, the axle layout queries and the teardown call.
using System;
using UnityEngine;

namespace VehiclePhysics
{
    public abstract partial class VehicleBase
    {
        public Wheel[] wheels = new Wheel[0];

        public Action onRawCollision;
        public Action onPreDynamicsStep;

        public static Collision currentCollision { get; private set; }

        /// <summary>
        /// Sets up the wheel states and wheel blocks; called by the controllers at initialization.
        /// </summary>
        protected void SetNumberOfWheels(int count)
        {
            wheelState = new WheelState[count];
            wheels = new Wheel[count];
            for (int i = 0; i < count; i++)
            {
                wheelState[i] = new WheelState();
                wheels[i] = new Wheel();
            }
        }

        protected void DebugLogError(string message) => Debug.LogError(message);

        protected virtual void OnFinalize() { }

        public virtual int GetWheelsInAxle(int axle) => 2;

        public Vector3 GetWheelLocalPosition(VPWheelCollider wheelCol) => cachedTransform.InverseTransformPoint(wheelCol.transform.position);

        private void OnCollisionEnter(Collision collision) => RaiseRawCollision(collision);

        private void OnCollisionStay(Collision collision) => RaiseRawCollision(collision);

        private void RaiseRawCollision(Collision collision)
        {
            currentCollision = collision;
            onRawCollision?.Invoke();
        }

        protected virtual void OnDisable() => OnFinalize();
    }
}
