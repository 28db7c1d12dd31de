/*
 * Writes the main vehicle's local z acceleration, divided by 9.807, into acceleration, once on
 * entry or every frame. The sensor is looked up only when the vehicle-ready callback fires, so
 * reads before that leave the variable untouched.
 */
using HutongGames.PlayMaker;
using VehicleDynamics;
using VehicleDynamics.Sensor;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
	public class GetAcceleration: FsmStateAction {

		[RequiredField, UIHint(UIHint.Variable)]
		public FsmFloat acceleration;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		private IVehicleService _vehicleService;
		private ISensorController _sensor;

		[Inject]
		public void PostInject(IVehicleService vehicleService)
		{
			_vehicleService = vehicleService;
			_vehicleService.SubscribeVehicleReady(() => { _sensor = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISensorController>(); });
		}

		public override void OnEnter()
		{
			base.OnEnter();
			DoGetAccel();

			if (!everyFrame) {
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoGetAccel();
		}

		public void DoGetAccel()
		{
			if (_sensor.IsNotNull()) {
				// For example, a z of 4.9035 becomes 0.5, and a z of 19.614 becomes 2.0.
				acceleration.Value = (_sensor.LocalAcceleration.z / 9.807f);
			}
		}
	}
}
