/*
 * Declares gear preselection: a gear held ready, stepped by a delta or set to neutral, with block
 * and enable switches.
 */
namespace VehicleDynamics
{
    public interface IGearPreselector
    {
        int PreselectedGear { get; }
        bool HasPreselectedGear { get; }
        void SetBlocked(bool blocked);
        void SetPreselectedGearEnabled(bool isEnabled);
        void PreselectGear(int delta);
        void PreselectNeutral();
        void ResetPreseletedGear();
    }
}
