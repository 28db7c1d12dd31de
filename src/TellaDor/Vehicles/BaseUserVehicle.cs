using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// The root piece of a user vehicle; the pieces hang under it.
    /// </summary>
    public class BaseUserVehicle : MonoBehaviour, IUserVehicle, IRemoteMotorVehicle, IContainer
    {
        public int Id { get; set; }
        public IVehicle Dynamics { get; set; }
        public GameObject Model3D { get; set; }
        public IBreakdownController BreakdownController => Dynamics?.GetInteriorComponent<IBreakdownController>();

        public Perception.IVehiclePerceptionController PerceptionController => GetComponentInVehicle<Perception.IVehiclePerceptionController>();

        public GameObject GraphicVehicle => Model3D;

        public Transform Transform => Dynamics != null ? Dynamics.VehicleTransform.Transform : transform;

        /// <summary>The breakdowns the vehicle's breakdown controller offers.</summary>
        public System.Collections.Generic.List<Id> VehicleBreakdownsList => GetVehicleComponent<BreakdownController>().breakdowns;

        public T GetComponentInGraphicVehicle<T>()
        {
            return Model3D.GetComponentInChildren<T>(true);
        }

        public T GetVehicleComponent<T>() where T : class
        {
            return Dynamics?.GetInteriorComponent<T>() ?? GetComponentInVehicle<T>();
        }

        public T[] GetVehicleComponents<T>() where T : class
        {
            return GetComponentsInVehicle<T>();
        }

        public T GetComponentInVehicle<T>()
        {
            return GetComponentInChildren<T>(true);
        }

        public T[] GetComponentsInVehicle<T>()
        {
            return GetComponentsInChildren<T>(true);
        }

        /// <summary>
        /// Hangs the child on the vehicle's moving body (the root while there is none), so that
        /// it follows the vehicle.
        /// </summary>
        public void AddChild(Transform child)
        {
            child.SetParent(Dynamics != null ? Dynamics.VehicleTransform.Transform : transform, false);
        }
    }
}
