/*
 * Lists the four fan speed settings, zero to three.
 */
namespace VehicleDynamics
{
    public enum FanSpeedState
    {
        zero,
        one,
        two,
        three
    }
}
