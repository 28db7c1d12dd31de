/*
 * Casts WheelPosition to VehicleBase.WheelPos by underlying value, so the two enums' numeric
 * values must match.
 */
using VehiclePhysics;

namespace VehicleDynamics
{
    public static class WheelPositionExtension
    {
        public static VehicleBase.WheelPos Translate2VehicleBaseWheelPos(this WheelPosition me)
        {
            return (VehicleBase.WheelPos) me;
        }
    }
}
