/*
 * Converts between the local gearbox enums and the VehiclePhysics Gearbox enums by casting the
 * underlying integers, so each conversion depends on the paired enums having matching numeric
 * values.
 */
namespace VehicleDynamics
{
    using VehiclePhysics;

    public static class GearboxEnumUtils
    {
        public static Gearbox.Type ToVPGearboxType(this GearboxType t)
        {
            return (Gearbox.Type)t;
        }

        public static GearboxType ToGearboxType(this Gearbox.Type t)
        {
            return (GearboxType)t;
        }

        public static Gearbox.AutomaticGear ToVPAutomaticGear(this GearboxAutomaticGear t)
        {
            return (Gearbox.AutomaticGear) t;
        }

        public static GearboxAutomaticGear ToAutomaticGear(this Gearbox.AutomaticGear t)
        {
            return (GearboxAutomaticGear) t;
        }
    }
}
