using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The snow chains gadget of a user vehicle's gadget slot.
    /// </summary>
    public class Chains : MonoBehaviour
    {
    }
}
