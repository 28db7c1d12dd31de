using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The spreader gadget of a user vehicle's gadget slot.
    /// </summary>
    public class Spreader : MonoBehaviour
    {
    }
}
