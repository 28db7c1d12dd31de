/*
 * Stores whether the vehicle's static info describes a bus in IsBus, once on entry or every frame.
 * It reads StaticInfo.IsBus() directly from the injected service, without a vehicle-ready
 * subscription.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("Check if truck-bus-minibus doors are open or not")]
	public class IsABus : FsmStateAction
	{
		private IVehicleService vehicleService;
		public FsmBool IsBus;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		[Inject]
		public void PostInject(IVehicleService vehicleService)
		{
			this.vehicleService = vehicleService;
		}

		public override void OnEnter()
		{
			base.OnEnter();
			DoGetIsABus();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoGetIsABus();
		}

		private void DoGetIsABus()
		{
			// Until the service reports ready, IsBus keeps its previous value.
			if (vehicleService.IsNotNull() && vehicleService.IsServiceReady) IsBus.Value = vehicleService.StaticInfo.IsBus();
		}
	}
}
