using System;
using Rewired;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class SafetySpeedLimiterInput : VehicleComponentInput<ISafetySpeedLimiter>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int disableSpeedLimiterId = 517;

		public override void Update()
		{
			component.IsSpeedControlEnabled = !inputService.GetButton(disableSpeedLimiterId);
		}

#endif
	}
}
