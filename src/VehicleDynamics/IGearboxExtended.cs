/*
 * Adds to IGearbox an automatic-mode setter that takes the GearboxAutomaticGear enum instead of an
 * int.
 */
namespace VehicleDynamics
{
    public interface IGearboxExtended : IGearbox
    {
        void SetAutomaticMode(GearboxAutomaticGear mode);
    }
}
