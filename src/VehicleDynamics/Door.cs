using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// One door of a vehicle's door collection.
    /// </summary>
    public class Door : MonoBehaviour
    {
    }
}
