using System;
using Rewired;
using VehiclePhysics;
using TellaDor.Services;

namespace VehicleDynamics.Input
{
	[Serializable]
	[Obsolete("Usar ForkComponentInput")]
	public class ForkInput : VehicleComponentInput<IFork>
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

		public bool enableReversedClutch = false;

		private bool prevLightTines = false;

		private VehicleBase vehicleBase;

		public override void Init(IVehicle v, IInputService inputService)
		{
			vehicleBase = ((Vehicle)v).VehicleBase;
			base.Init(v, inputService);
		}

		public override void Update()
		{
			var lift = inputService.GetAxis(liftId);
			var tilt = inputService.GetAxis(tiltId);
			var sideShift = inputService.GetAxis(sideShiftId);
			var forwardShift = inputService.GetAxis(forwardShiftId);

			if (inputService.GetButtonDown(lightsTinesId))
				prevLightTines = !prevLightTines;

			component.SetLiftInput(lift);
			component.SetTiltInput(tilt);
			component.SetSideShifter(sideShift);
			component.SetForwardShifter(forwardShift);

			if (enableReversedClutch)
				SetReversedClutch(26, 1);
		}

		private void SetReversedClutch(int axisId, int idValue)
		{
			var axisValue = inputService.GetAxis(axisId);

			var valueToSet = Utils.Float2ODBII(axisValue, 10000);

			if (inputService.GetAxis(27) < 0.5f)
			{
				SetValue(idValue, 0);
			}
			else
			{
				SetValue(idValue, valueToSet);
			}
		}

		protected override void SetValue(int idValue, int value)
		{
			vehicleBase.data.Set(Channel.Input, idValue, value);
		}
#endif
	}
}
