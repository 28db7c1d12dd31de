using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The electric forklift's force-feedback hardware: the share of the rolling speed that its
    /// steering feedback follows.
    /// </summary>
    public class ElectricForkliftFFBHardwareConnection : MonoBehaviour
    {
        public float RollingSpeedPercent;
    }
}
