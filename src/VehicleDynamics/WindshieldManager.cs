using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The windshield of a user vehicle, its own prefab piece.
    /// </summary>
    public class WindshieldManager : MonoBehaviour
    {
    }
}
