using System;
using Rewired;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class ThrotleComponentInput : VehicleComponentInput<IThrotle>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int ThrotleAxis = 26;

		public override void Update()
		{
			if (!IsReady()) return;

			var normalizedThrotle = inputService.GetAxis(ThrotleAxis);
			component.NormalizedThrotle = normalizedThrotle;
		}
#endif
	}
}
