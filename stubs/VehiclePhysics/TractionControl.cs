// Stand-in for the vehicle physics package's TractionControl: never limits the engine.
namespace VehiclePhysics
{
    public static class TractionControl
    {
        public class Settings
        {
            public bool enabled;
        }

        public static float GetMaxEngineRpm(VehicleBase vehicle, Settings settings, int leftWheelIndex, int rightWheelIndex, float wheelRpmMultiplier, float maxEngineRpm) => 0f;
    }
}
