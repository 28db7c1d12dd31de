using System;
using Rewired;

namespace VehicleDynamics.Input
{
	[Serializable]
	public class RabbitTurtleInput : VehicleComponentInput<IRabbitTurtleControl>
	{
#if INTERIOR_INPUTS_ACTIVE

		[ActionIdProperty(typeof(RewiredActions))]
		public int RabbitModeInput = 301;

		[ActionIdProperty(typeof(RewiredActions))]
		public int TurtleModeInput = 302;

		private RabbitTurtleControl rabbitTurtleControl;
		private RabbitTurtleControl.Mode prevMode;

		private bool prevValue;
		private IRabbitTurtleControlPrioritized _prioritizedComponent;
		private bool _isPrioritized;

		public override void Update()
		{
			var mode = ChangePosition();
			if(_isPrioritized)
			{
				_prioritizedComponent.SetMode(mode, false);
			}
			else
			{
				component.SetMode(mode);
			}
		}

		private RabbitTurtleControl.Mode ChangePosition()
		{
			bool turtlePressed = inputService.GetButton(TurtleModeInput);
			if (turtlePressed)
				return RabbitTurtleControl.Mode.Turtle;
			else
				return RabbitTurtleControl.Mode.Rabbit;
		}

		public override void Init(IVehicle v, TellaDor.Services.IInputService inputService)
		{
			base.Init(v, inputService);
			_prioritizedComponent = component as IRabbitTurtleControlPrioritized;
			_isPrioritized = (_prioritizedComponent != null ? true : false);
		}

#endif
	}
}
