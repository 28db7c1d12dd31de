/*
 * Describes the blackout and dash switches, each of which can be read and set.
 */
namespace VehicleDynamics
{
    public interface IBlackout
    {
        bool Blackout { get; }
        bool Dash { get; }
        void SetBlackout(bool state);
        void SetDash(bool state);
    }
}
