/*
 * Lists the two gearbox kinds, manual and automatic.
 */
namespace VehicleDynamics
{
    public enum GearboxType
    {
        Manual,
        Automatic
    }
}
