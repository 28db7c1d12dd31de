/*
 * Declares a ramp that extends, retracts and can be blocked, reporting its end positions and
 * motion.
 */
namespace VehicleDynamics
{
    public interface IRampControl
    {
        void Extend();
        void Retract();
        bool IsFullyRetracted { get; }
        bool IsFullyExtended { get; }
        bool IsMoving { get; }
        void Block();
        void Unblock();
    }
}
