using System;
using Rewired;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class ForkComponentInput : VehicleComponentInput<ILifter>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int liftId = 305;

		[ActionIdProperty(typeof(RewiredActions))]
		public int tiltId = 306;

		[ActionIdProperty(typeof(RewiredActions))]
		public int sideShiftId = 307;

		[ActionIdProperty(typeof(RewiredActions))]
		public int forwardShiftId = 308;

		[ActionIdProperty(typeof(RewiredActions))]
		public int lightsTinesId = 318;

		[ActionIdProperty(typeof(RewiredActions))]
		public int forkCloseId = 445;

		[ActionIdProperty(typeof(RewiredActions))]
		public int forkFarId = 446;

		[ActionIdProperty(typeof(RewiredActions))]
		public int forkOpenCloseId = 538;

		public override void Update()
		{
			if (!isReady)
				return;

			component.NormalizedLifterSpeedCmd = inputService.GetAxis(liftId);
			component.NormalizedTiltSpeedCmd = inputService.GetAxis(tiltId);
			component.NormalizedSideSpeedCmd = inputService.GetAxis(sideShiftId);
			component.NormalizedShiftSpeedCmd = inputService.GetAxis(forwardShiftId);
			component.NormalizedOpenForkSpeedCmd = inputService.GetAxis(forkOpenCloseId);

			if (inputService.GetButton(forkCloseId))
				component.SetForkSeparation(0);
			if (inputService.GetButton(forkFarId))
				component.SetForkSeparation(1);
		}

#endif
	}
}
