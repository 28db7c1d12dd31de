// Stand-in for the vehicle physics package's VPPerformanceDisplay: the performance chart display; keeps the custom chart set on it.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPPerformanceDisplay : VehicleBehaviour
    {
        public PerformanceChart customChart;
    }
}
