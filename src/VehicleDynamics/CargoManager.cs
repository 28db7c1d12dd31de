using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The cargo piece of a vehicle.
    /// </summary>
    public class CargoManager : MonoBehaviour
    {
    }
}
