/*
 * Converts the physics sleep criteria enum to SleepCriteria by a plain cast, so both enums'
 * numeric values must match.
 */
using VehiclePhysics;

namespace VehicleDynamics
{
public static class SleepCriteriaExtension
{
	public static SleepCriteria Translate2SleepCriteria(this VehiclePhysics.VehicleBase.VehicleSleepCriteria me)
	{
		return (SleepCriteria) me;
	}
}
}
