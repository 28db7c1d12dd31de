using UnityEngine;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// Marks a user vehicle as a pickup (it has a transfer box).
    /// </summary>
    public class UserVehiclePickup : MonoBehaviour
    {
    }
}
