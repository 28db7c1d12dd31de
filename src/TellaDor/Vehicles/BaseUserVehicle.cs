using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// The root piece of a user vehicle; the pieces hang under it.
    /// </summary>
    public class BaseUserVehicle : MonoBehaviour, IUserVehicle
    {
        public int Id { get; set; }
        public IVehicle Dynamics { get; set; }
        public GameObject Model3D { get; set; }
        public IBreakdownController BreakdownController => Dynamics?.GetInteriorComponent<IBreakdownController>();

        public Perception.IVehiclePerceptionController PerceptionController => GetComponentInVehicle<Perception.IVehiclePerceptionController>();

        public T GetComponentInVehicle<T>()
        {
            return GetComponentInChildren<T>(true);
        }

        public T[] GetComponentsInVehicle<T>()
        {
            return GetComponentsInChildren<T>(true);
        }

        public void AddChild(Transform child)
        {
            child.SetParent(transform, false);
        }
    }
}
