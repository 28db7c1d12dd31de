using Rewired;

namespace VehicleDynamics.Input
{
	class PowerEngineOnComponentInput : VehicleComponentInput<IIgnitionController>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int key1Button = 30;

		[ActionIdProperty(typeof(RewiredActions))]
		public int key2Button = 31;


		public override void Update()
		{
			if (!IsReady()) return;

			IgnitionState keyStatus = GetKeyStatus();

			component.SetKeyStatus(keyStatus);
		}

		private IgnitionState GetKeyStatus()
		{
			bool key1Pressed = inputService.GetButton(key1Button);
			bool key2Pressed = inputService.GetButton(key2Button);

			return key1Pressed ? IgnitionState.START : key2Pressed ? IgnitionState.On : IgnitionState.OFF;
		}

#endif
	}
}
