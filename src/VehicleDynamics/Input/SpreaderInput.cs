using System;
using Rewired;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class SpreaderInput : VehicleComponentInput<ISpreader>
	{
#if INTERIOR_INPUTS_ACTIVE
		[ActionIdProperty(typeof(RewiredActions))]
		public int liftId = 305;

		[ActionIdProperty(typeof(RewiredActions))]
		public int tiltId = 306;

		public override void Update()
		{
		}

#endif
	}
}
