/*
 * Declares a gear state machine that returns the current gear, advances on gearbox events and can
 * be disposed.
 */
namespace VehicleDynamics
{
    public interface IGearStateMachine
    {
        int GetCurrentGear();
        void NextGear(GearboxStateMachine.Event e);
        void Dispose();
    }
}
