/*
 * Sets IsRearGear when the gearbox's current gear is negative, once on entry or every frame. The
 * gearbox is fetched in the vehicle-ready callback.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("Return true if the current enganged gear is rear")]

	public class GetRearGear : FsmStateAction
	{
		private IGearbox gearboxController;

		public FsmBool IsRearGear;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		[Inject]
		public void PostInject(IVehicleService vehicleService)
		{
			vehicleService.SubscribeVehicleReady(() => {
				gearboxController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
			});
		}

		public override void OnEnter()
		{
			base.OnEnter();
			DoGetRearGear();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoGetRearGear();
		}

		private void DoGetRearGear()
		{
			// The gearbox is only set on vehicle ready, so nothing is read before that callback.
			if (gearboxController == null)
			{
				return;
			}
			// Only negative gears count as rear. For example, -1 gives true, while 0 and 3 both
			// give false.
			IsRearGear.Value = gearboxController.Gear() < 0;
		}
	}
}
