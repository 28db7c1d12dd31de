/*
 * Exposes a single flag telling whether the hydraulics are prelubricating.
 */
namespace VehicleDynamics
{
    public interface IHydraulicsPrelubrication
    {
        bool IsPrelubricating { get; }
    }
}
