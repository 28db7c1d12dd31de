/*
 * Declares steering state: normalized steer, effectiveness, wheel angle and its delta, and a
 * LateralForkliftWheelMode.
 */
namespace VehicleDynamics
{
    public interface ILFSteer
    {
        float NormalizedSteer { get; set; }
        float Effectiveness { get; set; }
        float WheelAngle { get; set; }
        LateralForkliftWheelMode WheelMode { get; set; }
        float DeltaAngle { get; set; }
    }
}
