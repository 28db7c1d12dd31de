using System;
using Rewired;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class SteerComponentInput : VehicleComponentInput<ISteer>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int WheelAxis = 28;

		public bool ReverseSignal;

		public override void Update()
		{
			if (!isReady) return;

			var normalizedSteeringInput = inputService.GetAxis(WheelAxis);
			component.NormalizedSteer = ReverseSignal ? -normalizedSteeringInput : normalizedSteeringInput;
		}

#endif
	}
}
