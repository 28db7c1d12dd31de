using System;
using Rewired;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class HydraulicRpmModeInput : VehicleComponentInput<IHydraulicRPMControl>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int EcoModeInput = 510;

		[ActionIdProperty(typeof(RewiredActions))]
		public int PowerModeInput = 511;

		[ActionIdProperty(typeof(RewiredActions))]
		public int MaxPowerModeInput = 512;

		[ActionIdProperty(typeof(RewiredActions))]
		public int handAcceleratorInput = 492;

		[ActionIdProperty(typeof(RewiredActions))]
		public int IdlingModeInput = 500;

		private bool prevValue;

		public override void Update()
		{
			component.SetMode(ChangePosition());
			var axisValue = inputService.GetAxis(handAcceleratorInput);
			component.SetAccelerator(axisValue);
			var idlingMode = inputService.GetButton(IdlingModeInput);
			component.UpdateIdlingMode(idlingMode);
			component.UpdateHydraulicsRpmFeedback();
		}

		private HydraulicRPMControl.Mode ChangePosition()
		{
			bool ecoPressed = inputService.GetButton(EcoModeInput);
			bool powerPressed = inputService.GetButton(PowerModeInput);
			bool maxPowerPressed = inputService.GetButton(MaxPowerModeInput);

			if (ecoPressed)
				return HydraulicRPMControl.Mode.ECO;
			else if (maxPowerPressed)
				return HydraulicRPMControl.Mode.HIGH_POWER;
			else
				return HydraulicRPMControl.Mode.POWER;

		}

#endif
	}
}
