// Stand-in for the vehicle physics package's SleepCriteria, matching VehicleBase.VehicleSleepCriteria value for value.
namespace VehiclePhysics
{
    public enum SleepCriteria { Relaxed }
}
