/*
 * Adds to PowerTrainAGX the _AccThresholdLimit vector, private but serialized so the Unity
 * inspector can set it.
 */
using UnityEngine;

namespace VehicleDynamics.Input
{
    public partial class PowerTrainAGX
    {
        [SerializeField]
        private Vector3 _AccThresholdLimit;
    }
}
