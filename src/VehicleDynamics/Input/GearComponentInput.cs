using System;
using Rewired;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class GearComponentInput : VehicleComponentInput<IGearboxExtended>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int gearShiftUp = 94;

		[ActionIdProperty(typeof(RewiredActions))]
		public int gearShiftDown = 95;

		[ActionIdProperty(typeof(RewiredActions))]
		public int gearAutoF = 440;

		[ActionIdProperty(typeof(RewiredActions))]
		public int gearAutoR = 441;

		[ActionIdProperty(typeof(RewiredActions))]
		public int gearAutoN = 54;

		public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
		{
			base.Init(v, inputService);
			GearboxAutomaticGear initialMode = GearboxAutomaticGear.N;
			if (inputService.GetButton(gearAutoF))
				initialMode = GearboxAutomaticGear.D;
			if (inputService.GetButton(gearAutoR))
				initialMode = GearboxAutomaticGear.R;
			component.SetAutomaticMode(initialMode);
		}

		public override void Update()
		{
			if (!IsReady()) return;

			if (inputService.GetButtonDown(gearShiftUp))
			{
				component.ShiftAutomaticMode(1);
			}
			if (inputService.GetButtonDown(gearShiftDown))
			{
				component.ShiftAutomaticMode(-1);
			}

			if (inputService.GetButtonDown(gearAutoF))
			{
				component.SetAutomaticMode(GearboxAutomaticGear.D);
			}
			if (inputService.GetButtonDown(gearAutoR))
			{
				component.SetAutomaticMode(GearboxAutomaticGear.R);
			}
			if (inputService.GetButtonDown(gearAutoN))
			{
				component.SetAutomaticMode(GearboxAutomaticGear.N);
			}
		}

#endif
	}
}
