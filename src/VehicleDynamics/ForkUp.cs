/*
 * Delegate with no arguments for the fork going up.
 */
namespace VehicleDynamics
{
    public delegate void ForkUp();
}
