using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics.AGX
{
    /// <summary>
    /// The brakes of an AGX vehicle, one for each braked axis, with the torque each may apply.
    /// </summary>
    public class BrakeSystemAGX : MonoBehaviour
    {
        [System.Serializable]
        public class BrakeAxis
        {
            public int MaxBrakeTorqueConfig;
        }

        public List<BrakeAxis> brakesList = new List<BrakeAxis>();
    }
}
