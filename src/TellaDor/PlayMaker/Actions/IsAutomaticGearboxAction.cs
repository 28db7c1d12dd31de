/*
 * Stores whether the main vehicle's gearbox is in automatic mode in IsAutomaticGearbox, once on
 * entry or every frame. OnEnter calls OnUpdate, so the same readiness check covers both. The
 * gearbox comes from OnVehicleReady.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("Gets if gearbox is in auto mode and stores it in a bool Variable")]
	public class IsAutomaticGearboxAction : FsmStateAction
	{
		public FsmBool IsAutomaticGearbox;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		private IGearbox _gearboxController;
		private IVehicleService _vehicleService;

		[Inject]
		public void PostInject(IVehicleService vehicleService)
		{
			_vehicleService = vehicleService;
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
		}

        void OnVehicleReady()
		{
			_gearboxController = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
		}

		public override void OnEnter()
		{
			OnUpdate();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			// Only the service's readiness is checked here. The read relies on OnVehicleReady
			// having already set _gearboxController.
			if (!_vehicleService.IsServiceReady) return;

			GetGearBoxInfo();
		}

		private void GetGearBoxInfo()
		{
            IsAutomaticGearbox.Value = _gearboxController.IsAutomatic();
		}
	}
}
