/*
 * Publishes the main vehicle's x rotation from its sensor controller as both a raw and a
 * normalized value, once on entry or every frame. PostInject subscribes OnVehicleReady, which
 * fetches the sensor. Until that callback runs, or while the vehicle service is not ready, both
 * variables keep their previous values.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;
using VehicleDynamics;
using VehicleDynamics.Sensor;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("Check the slope in degrees where the vehicle is positioned")]

	public class GetEulerLocalRotationX : FsmStateAction
	{
		private IVehicleService vehicleService;
		private ISensorController vehicleSensor;

		[Tooltip("Over 0 is Downhill. Under 0 is Uphill")]
		public FsmFloat eulerRotationX;

		[Tooltip("Over 0 is Downhill. Under 0 is Uphill")]
		public FsmFloat eulerRotationXNormalized;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		[Inject]
		public void PostInject(IVehicleService vehicleService)
		{
			this.vehicleService = vehicleService;
			vehicleService.SubscribeVehicleReady(OnVehicleReady);
		}

		void OnVehicleReady()
		{
			vehicleSensor = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISensorController>(); 
		}

		public override void OnEnter()
		{
			base.OnEnter();
			DoGetEulerRotationX();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoGetEulerRotationX();
		}

		private void DoGetEulerRotationX()
		{
			// Both guards must pass, because the sensor stays null until OnVehicleReady has run.
			if (vehicleService.IsServiceReady && vehicleSensor.IsNotNull())
			{
				eulerRotationX.Value = vehicleSensor.RotationRaw.x;
				// Both variables are filled in the same call, so the raw and normalized values
				// come from one pass.
				eulerRotationXNormalized.Value = vehicleSensor.RotationNormalized.x;
			}
		}
	}
}
