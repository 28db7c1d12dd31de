/*
 * Stores the retarder level of the main vehicle's brakes in the integer RetarderLevel, once on
 * entry or every frame. PostInject subscribes OnVehicleReady, which looks up the brakes component.
 * Before that, the value is left unchanged.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("Gets retarder level and store it in a Float Variable")]
	public class GetRetarderLevel : FsmStateAction
	{
		public FsmInt RetarderLevel;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

        private IVehicleService _vehicleService;
        private IVehicleBrakes _vehicleBrakes;

		[Inject]
		public void PostInject(IVehicleService vehicleService)
		{
			_vehicleService = vehicleService;
			_vehicleService.SubscribeVehicleReady(OnVehicleReady);
		}

		/// <summary>
		/// Runs once the vehicle is ready. It reads the stored _vehicleService field, which is why
		/// PostInject keeps the service rather than only subscribing with it.
		/// </summary>
		private void OnVehicleReady()
		{
            _vehicleBrakes = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IVehicleBrakes>();
		}

		public override void OnEnter()
		{
			base.OnEnter();
			DoGetRetarderLevel();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoGetRetarderLevel();
		}

		private void DoGetRetarderLevel()
		{
            // The brakes are only set on vehicle ready, so nothing is read before that callback.
            if (_vehicleBrakes == null) return;
            // The integer is copied as is, with no scaling or clamping.
            RetarderLevel.Value = _vehicleBrakes.RetarderLevel();
		}
	}
}
