using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Components;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The dynamics of a vehicle: it wraps the physics controller, hands itself and the controller
    /// to its interior components, runs the container lifecycle of its BaseVehicleComponents and
    /// answers the lookups of both models.
    /// </summary>
    public partial class Vehicle : MonoBehaviour, IVehicle, IContainer, IVehicleRigidbody, IVehicleTransform, IWheels, IVehicleSizeQuery
    {
        private readonly List<object> interiorComponents = new List<object>();
        private BaseVehicleComponent[] components = new BaseVehicleComponent[0];
        private Action[] interiorUpdates = new Action[0];
        private IWheelState[] wheelStates = new IWheelState[0];

        /// <summary>
        /// The vehicle's plain (non-MonoBehaviour) interior parts: kickstand, gearbox controller,
        /// fifth wheel...; set up and looked up with the others.
        /// </summary>
        public List<object> interiorObjects = new List<object>();

        [Zenject.InjectOptional] private TellaDor.Services.ICoroutineService coroutineService = null;

        public VehicleBase VehicleBase { get; private set; }
        public IVehicleRigidbody VehicleRigidbody => this;
        public IWheels Wheels => this;
        public IVehicleSizeQuery VehicleSizeQuery => this;

        /// <summary>
        /// The size of the box round the vehicle's solid colliders.
        /// </summary>
        public Vector3 Size => SolidBounds().size;

        /// <summary>
        /// The middle of the back face of that box, in the vehicle's frame.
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
            var colliders = Transform.GetComponentsInChildren<Collider>().Where(c => !c.isTrigger && !(c is WheelCollider)).ToArray();
            if (colliders.Length == 0) return new Bounds(Transform.position, Vector3.zero);
            Bounds bounds = colliders[0].bounds;
            foreach (var collider in colliders) bounds.Encapsulate(collider.bounds);
            return bounds;
        }
        public Transform Transform => VehicleBase != null ? VehicleBase.transform : transform;
        public IVehicleTransform VehicleTransform => this;
        public Vector3 Position => Transform.position;
        public Quaternion Rotation => Transform.rotation;
        public Vector3 Forward => Transform.forward;

        /// <summary>
        /// Each collision of the vehicle's body, with the collider it hit.
        /// </summary>
        public event Action<CollisionData> OnVehicleCollision;

        /// <summary>
        /// Every contact of the body, however light, with the collider touched.
        /// </summary>
        public event Action<Collider> OnVehicleRawCollision;

        /// <summary>
        /// Each trigger the body enters.
        /// </summary>
        public event Action<Collider> OnVehicleTrigger;

        /// <summary>
        /// Sets the vehicle up around its physics controller: interior components and container
        /// components are taken from the vehicle's hierarchy.
        /// </summary>
        public void Init(VehicleBase vehicleBase)
        {
            VehicleBase = vehicleBase;
            // The package's wheel states become the project's, which its parts read through IWheelState.
            for (int i = 0; i < vehicleBase.wheelState.Length; i++)
                if (vehicleBase.wheelState[i] != null) vehicleBase.wheelState[i] = new VehicleDynamicWheelState(vehicleBase.wheelState[i], i);
            wheelStates = vehicleBase.wheelState.Cast<IWheelState>().ToArray();

            interiorComponents.Add(this);
            interiorComponents.AddRange(GetComponentsInChildren<MonoBehaviour>(true).Where(c => c != this));
            interiorComponents.AddRange(interiorObjects);
            foreach (var gearbox in interiorObjects.OfType<GearboxController>()) gearbox.ResolveDependencies(coroutineService);
            AddMachinery(vehicleBase);
            // Container components get the vehicle through their own lifecycle below.
            var interior = interiorComponents.Where(c => !(c is BaseVehicleComponent)).ToArray();
            // The parts on the physics (gearbox, engine) are set up first: the others read them.
            foreach (var reliant in interior.OfType<IVehiclePhysicsReliant>()) reliant.SetVehiclePhysics(vehicleBase);
            foreach (var reliant in interior.OfType<IVehicleReliant>()) reliant.SetVehicle(this);
            foreach (var reliant in interior.OfType<IInternalObjectReliant>()) reliant.GetInternalObject();
            AddPart(BackhoeLoader.CreateIfBackhoeLoader(this));

            // Plain parts with an Update() (CVT, preselector...) get it each frame.
            interiorUpdates = interiorObjects
                .Select(o => o.GetType().GetMethod("Update", Type.EmptyTypes))
                .Zip(interiorObjects, (method, o) => method == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), o, method))
                .Where(update => update != null).ToArray();

            components = interiorComponents.OfType<BaseVehicleComponent>().ToArray();
            foreach (var component in components) component.Init();
            foreach (var component in components) component.InjectDependencies(this);
            foreach (var component in components) component.InitWithDependencies();
            foreach (var component in components) component.RefreshDependencies();
        }

        public T GetInteriorComponent<T>() where T : class
        {
            return interiorComponents.OfType<T>().FirstOrDefault();
        }

        public T GetVehicleComponent<T>() where T : class
        {
            foreach (var component in components)
            {
                var found = component.GetVehicleComponent<T>();
                if (found != null) return found;
            }
            return GetInteriorComponent<T>();
        }

        public void OnStartSpawn()
        {
            foreach (var component in components) component.OnStartSpawn();
        }

        public void OnFinishSpawn()
        {
            foreach (var component in components) component.OnFinishSpawn();
        }

        public float SpeedInMeterPerSecond() => VehicleBase != null ? VehicleBase.speed : 0f;

        public float SpeedInKilometersPerHour() => SpeedInMeterPerSecond() * 3.6f;

        /// <summary>
        /// Distance to stop from the current speed at a full-braking deceleration of 0.8 g:
        /// v² / (2·a), e.g. 20 m/s gives about 25.5 m.
        /// </summary>
        public float TheoricalBrakingDistanceInMeters()
        {
            float speed = SpeedInMeterPerSecond();
            return speed * speed / (2f * 0.8f * 9.81f);
        }

        public IWheelState[] WheelStates() => wheelStates;

        public int GetWheelIndex(int axle, WheelPosition position) => VehicleBase.GetWheelIndex(axle, (VehicleBase.WheelPos)position);

        private void OnCollisionEnter(Collision collision)
        {
            OnVehicleCollision?.Invoke(new CollisionData(collision.collider));
            OnVehicleRawCollision?.Invoke(collision.collider);
        }

        private void OnTriggerEnter(Collider other)
        {
            OnVehicleTrigger?.Invoke(other);
        }

        private void Update()
        {
            foreach (var update in interiorUpdates) update();
            foreach (var component in components) component.OnUpdate();
        }

        private void FixedUpdate()
        {
            foreach (var component in components) component.OnFixedUpdate();
        }

        private void OnDestroy()
        {
            foreach (var component in components) component.Shutdown();
        }
    }
}
