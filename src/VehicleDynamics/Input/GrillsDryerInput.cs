using System;
using Rewired;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class GrillsDryerInput : VehicleComponentInput<IGrillDryControl>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int GrillsDryInput = 513;

		public override void Update()
		{
			component.SetDryer(inputService.GetButton(GrillsDryInput));
		}

#endif
	}
}
