/*
 * Once IsReady passes, each update sends the gearbox the value of the first automaticStick entry
 * whose action IsButton reports, then, if hasHandbrakeParking is set, drives parking from
 * HandbrakeStick; _handbrakeParkingState remembers a PARKING request so release is reported once.
 */
using Rewired;
using System;
using System.Collections.Generic;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class GenericGearComponentInput : VehicleComponentInput<IGearbox>
	{
		public List<BaseInputModule.InputToValue> automaticStick;

		private enum HandbrakeParkingState
		{
			NONE = GearboxHandbrakeParkingState.NONE,
			PARKING = GearboxHandbrakeParkingState.PARKING,
			NEUTRAL = GearboxHandbrakeParkingState.NEUTRAL
		}
		public bool hasHandbrakeParking = false;
		private HandbrakeParkingState _handbrakeParkingState = HandbrakeParkingState.NONE;
		public BaseInputModule.InputToDefaultValue HandbrakeStick = new BaseInputModule.InputToDefaultValue("HandbrakeParking", 468);

		public override void Update() {
			if (!IsReady()) return;
			SetAutomaticGear();
		}

		private void SetAutomaticGear()
		{
			// List order is the priority: the break drops any later matching entry, and with no
			// match the gearbox gets no call.
			foreach (BaseInputModule.InputToValue inputToValue in automaticStick)
			{
				if ( IsButton(inputToValue.actionId) )
				{
					component.SetAutomaticMode(inputToValue.value);
					break;
				}
			}
			if (hasHandbrakeParking) SetHandBrakeParking();
		}

		private void SetHandBrakeParking()
		{
			if (IsButton(HandbrakeStick.actionId))
			{
				component.SetHandBrakeParking((int)GearboxHandbrakeParkingState.PARKING);
				_handbrakeParkingState = HandbrakeParkingState.PARKING;
			}
			else
			{
				// Holding sends PARKING every frame; on release NEUTRAL is sent once, then nothing
				// until pressed again.
				if (_handbrakeParkingState == HandbrakeParkingState.PARKING)
				{
					component.SetHandBrakeParking((int)GearboxHandbrakeParkingState.NEUTRAL);
					_handbrakeParkingState = HandbrakeParkingState.NEUTRAL;
				}
			}
		}
	}
}
