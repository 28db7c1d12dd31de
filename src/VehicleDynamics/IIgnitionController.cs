/*
 * Declares an ignition whose key position is set from outside and kept apart from the resulting
 * Status. It can be blocked and reports status changes through an event.
 */
namespace VehicleDynamics
{
    public interface IIgnitionController
    {
        IgnitionState Status { get; }
        IgnitionState KeyStatus { get; }
        bool IsBlocked { get; }
        event System.Action<IgnitionState> OnStatusChanged;
        void SetKeyStatus(IgnitionState keyStatus);
        void SetBlocked(bool isBlocked);
    }
}
