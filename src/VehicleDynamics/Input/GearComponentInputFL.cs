using TellaDor.Services;
using System;
using Rewired;
using UnityEngine;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class GearComponentInputFL : VehicleComponentInput<IGearboxExtended>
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

		private ILFSteer steering;
		private int steerZone = 0;

		public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
		{
			base.Init(v, inputService);
			steering = v.GetInteriorComponent<ILFSteer>();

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
			steerZone = getZone(steering.WheelAngle);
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

		private int getZone(float _angle)
		{
			int zone = 0;
			if (_angle >= 0)
			{
				double turns = _angle / 360;
				double turnFraction = turns - Math.Truncate(turns);
				if (turnFraction > 0.5)
				{
					zone = 1;
				}
				else
				{
					zone = 0;
				}
			}
			else
			{
				double turns = _angle / -360;
				double turnFraction = turns - Math.Truncate(turns);
				if (turnFraction > 0.5)
				{
					zone = 0;
				}
				else
				{
					zone = 1;
				}
			}
			return zone;
		}
#endif
	}
}
