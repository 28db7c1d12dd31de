// Stand-in for the vehicle physics package's TractionControl: while a driven wheel (left or right) slides, it
// limits the engine to the rpm that the vehicle's speed gives those wheels (no limit, 0, otherwise).
using UnityEngine;

namespace VehiclePhysics
{
    public static class TractionControl
    {
        public class Settings
        {
            public bool enabled;
        }

        public static float GetMaxEngineRpm(VehicleBase vehicle, Settings settings, int leftWheelIndex, int rightWheelIndex, float wheelRpmMultiplier, float maxEngineRpm)
        {
            bool Slides(int index) => index >= 0 && index < vehicle.wheelCount && vehicle.wheelState[index].combinedTireSlip > 0f;
            if (!Slides(leftWheelIndex) && !Slides(rightWheelIndex)) return 0f;
            return Mathf.Min(maxEngineRpm, Mathf.Abs(vehicle.speed / vehicle.wheelRadius * Block.WToRpm * wheelRpmMultiplier));
        }
    }
}
