/*
 * Sets BrokenDown when any breakdown reported by the main vehicle's breakdown controller is
 * active, once on entry or every frame. The controller is cached by the vehicle-ready callback.
 */
using HutongGames.PlayMaker;
using System.Linq;
using Zenject;
using VehicleDynamics;
using VehicleDynamics.Breakdown;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("Get if the vehicle is under a breakdown")]
    public class IsBrokenDown : FsmStateAction
	{
        public FsmBool BrokenDown;

        private IBreakdownController BreakdownController;
        
		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		[Inject]
		public void PostInject(IVehicleService vehicleService)
		{
            vehicleService.SubscribeVehicleReady(() => {
                BreakdownController = vehicleService.MainVehicle.BreakdownController;
            });
		}

		public override void OnEnter()
		{
			base.OnEnter();
			DoGetBreakDown();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoGetBreakDown();
		}

		private void DoGetBreakDown()
		{
			// Any() stops at the first active breakdown. An empty list gives false, and so does a
			// controller that is not set yet.
			BrokenDown.Value = BreakdownController != null ? BreakdownController.GetBrokendowns().Any(bd => bd.IsBrokenDown) : false;
		}
	}
}
