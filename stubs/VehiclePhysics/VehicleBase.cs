// Stand-in for the vehicle physics package's VehicleBase: no solver; it keeps the data bus, wheel states and outputs its callers read, and drives its behaviours.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VehiclePhysics
{
    public abstract partial class VehicleBase : MonoBehaviour
    {
        public enum WheelPos { Default, Right }
        public enum VehicleSleepCriteria { Relaxed }

        public VehicleSleepCriteria vehicleSleepCriteria = VehicleSleepCriteria.Relaxed;
        public WheelState[] wheelState = new WheelState[0];
        public float speed;
        public float wheelRadius = 0.35f;
        public Vector3 localAcceleration;

        private readonly DataBus m_data = new DataBus();
        private readonly List<VehicleBehaviour> behaviours = new List<VehicleBehaviour>();

        public DataBus data => m_data;
        public int wheelCount => wheelState.Length;
        public bool initialized { get; private set; }
        public Transform cachedTransform { get; private set; }
        public Rigidbody cachedRigidbody { get; private set; }

        protected virtual void OnEnable()
        {
            cachedTransform = transform;
            cachedRigidbody = GetComponent<Rigidbody>();
            if (!initialized)
            {
                OnInitialize();
                initialized = true;
            }
            foreach (var behaviour in GetComponentsInChildren<VehicleBehaviour>(true))
                if (behaviour.enabled && !behaviours.Contains(behaviour)) Register(behaviour);
        }

        internal void Register(VehicleBehaviour behaviour)
        {
            if (behaviours.Contains(behaviour) || !initialized) return;
            behaviours.Add(behaviour);
            behaviour.vehicle = this;
            behaviour.OnEnableVehicle();
        }

        internal void Unregister(VehicleBehaviour behaviour)
        {
            if (behaviours.Remove(behaviour)) behaviour.OnDisableVehicle();
        }

        protected virtual void FixedUpdate()
        {
            foreach (var wheel in wheels) wheel.brakeTorque = 0f;
            onPreDynamicsStep?.Invoke();
            DoUpdateBlocks();
            DoUpdateData();
            foreach (var behaviour in behaviours.ToArray()) behaviour.FixedUpdateVehicle();
            foreach (var behaviour in behaviours.ToArray()) behaviour.UpdateAfterFixedUpdate();
        }

        protected virtual void Update()
        {
            OnUpdate();
            foreach (var behaviour in behaviours.ToArray()) behaviour.UpdateVehicle();
        }

        protected virtual void OnInitialize() { }
        protected virtual void DoUpdateBlocks() { }
        protected virtual void DoUpdateData() { }
        protected virtual void OnUpdate() { }

        public virtual object GetInternalObject(Type type) => null;

        public virtual int GetWheelIndex(int axle, WheelPos position = WheelPos.Default) => axle * 2 + (position == WheelPos.Right ? 1 : 0);

        public void NotifyCollidersChanged() { }

        public float GetWheelRadius(int wheelIndex) => wheelRadius;

        public virtual int GetAxleCount() => wheelCount / 2;

        /// <summary>
        /// The tyre's slip at its peak grip; the plain tyre has the friction model's default peak.
        /// </summary>
        public virtual Vector2 GetWheelPeakSlip(int wheelIndex) => new TireFriction().settings.peak;

        /// <summary>
        /// Raised on an impact, whose local velocity localImpactVelocity keeps; no collision
        /// reaches the plain model.
        /// </summary>
        public event Action onImpact;
        public Vector3 localImpactVelocity;

        public bool IsGearboxShifting() => data.Get(Channel.Vehicle, VehicleData.GearboxShifting) != 0;
    }
}
