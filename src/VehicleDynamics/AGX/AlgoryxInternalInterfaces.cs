using UnityEngine;

namespace VehicleDynamics.AGX
{
    /// <summary>
    /// The root of an AGX vehicle's physics bodies, where its internal parts are reached.
    /// </summary>
    public class AlgoryxInternalInterfaces : MonoBehaviour
    {
    }
}
