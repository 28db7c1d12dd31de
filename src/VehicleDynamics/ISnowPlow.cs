/*
 * Declares a snow plow: its type and lift position, speed and range, two blades and a salt
 * spreader. Inputs cover lift and per-blade turning, plus snow height, floating mode and a
 * hydraulic failure switch.
 */
namespace VehicleDynamics
{
    public interface ISnowPlow
    {
        SnowPlowType Type { get; }
        float Lift { get; }
        float LiftSpeed { get; }
        float LiftPercentage { get; }
        float Range { get; }
        float LiftFromMinimum { get; }
        bool IsInFloatingMode { get; }
        IBlade LeftBlade { get; }
        IBlade RightBlade { get; }
        ISaltSpreader SaltSpreader { get; }
        void SetLiftInput(float input);
        void SetTurnInput(float left, float right);
        void SetSnowHeight(float height);
        void SetFloatingMode(bool floating);
        void SetHydraulicFailure(bool failure);
    }
}
