using System.Linq;
using UnityEngine;
using VehicleDynamics.Components;
using VehiclePhysics;

namespace VehicleDynamics.ComponentBasedModel
{
    /// <summary>
    /// A vehicle configured from the components under it, with no vehicle physics controller: Init
    /// runs the container lifecycle on them, each frame they get OnUpdate and OnFixedUpdate, and
    /// they reach each other (and the vehicle's body, wheels and pose) through it.
    /// </summary>
    public class ConfigurableVehicle : MonoBehaviour, IVehicle, IContainer
    {
        private BaseVehicleComponent[] components = new BaseVehicleComponent[0];
        private bool initialized;

        /// <summary>
        /// The physics controller among its parts; none on a vehicle without one (AGX).
        /// </summary>
        public VehicleBase VehicleBase { get; private set; }
        public IVehicleRigidbody VehicleRigidbody => GetVehicleComponent<IVehicleRigidbody>();
        public IWheels Wheels => GetVehicleComponent<IWheels>();
        public IVehicleTransform VehicleTransform => GetVehicleComponent<IVehicleTransform>();
        public IVehicleSizeQuery VehicleSizeQuery => GetVehicleComponent<IVehicleSizeQuery>();

        /// <summary>
        /// Distance to stop from the rigidbody's speed at a full-braking deceleration of 0.8 g.
        /// </summary>
        public float TheoricalBrakingDistanceInMeters()
        {
            float speed = VehicleRigidbody != null ? VehicleRigidbody.SpeedInMeterPerSecond() : 0f;
            return speed * speed / (2f * 0.8f * 9.81f);
        }

        public void Init()
        {
            VehicleBase = GetComponentInChildren<VehicleBase>(true);
            components = GetComponentsInChildren<BaseVehicleComponent>(true);
            foreach (var component in components) component.Init();
            foreach (var component in components) component.InjectDependencies(this);
            foreach (var component in components) component.InitWithDependencies();
            foreach (var component in components) component.RefreshDependencies();
            initialized = true;
        }

        public T GetVehicleComponent<T>() where T : class
        {
            return components.Select(component => component.GetVehicleComponent<T>()).FirstOrDefault(found => found != null);
        }

        public T GetInteriorComponent<T>() where T : class
        {
            return GetVehicleComponent<T>();
        }

        public void OnStartSpawn()
        {
            foreach (var component in components) component.OnStartSpawn();
        }

        public void OnFinishSpawn()
        {
            foreach (var component in components) component.OnFinishSpawn();
        }

        private void Update()
        {
            if (!initialized) return;
            foreach (var component in components) component.OnUpdate();
        }

        private void FixedUpdate()
        {
            if (!initialized) return;
            foreach (var component in components) component.OnFixedUpdate();
        }

        private void OnDestroy()
        {
            foreach (var component in components) component.Shutdown();
        }
    }
}
