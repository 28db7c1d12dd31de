using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The salt spreader gadget that a snow plough vehicle carries.
    /// </summary>
    public class SaltSpreaderHandler : MonoBehaviour
    {
    }
}
