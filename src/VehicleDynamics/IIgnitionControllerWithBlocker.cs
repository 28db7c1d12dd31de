/*
 * Adds blocking keyed by a blocker object and an event raised on each key-position change.
 */
namespace VehicleDynamics
{
    public interface IIgnitionControllerWithBlocker : IIgnitionController
    {
        event KeyStatusChange OnKeyStatusChange;
        void SetBlocked(object blocker, bool isBlocked);
    }
}
