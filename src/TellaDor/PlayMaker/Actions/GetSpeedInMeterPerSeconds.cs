/*
 * Stores the main vehicle's rigidbody speed in metres per second, once on entry or every frame. It
 * uses the dynamics cached by the vehicle-ready callback.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("Gets the Speed in meter per seconds of the User Vehicle and store it in a Float Variable")]

	public class GetSpeedInMeterPerSeconds : FsmStateAction
	{
		private IVehicle query;

		/// <summary>
		/// Although named for kilometres per hour, this variable receives metres per second.
		/// </summary>
		public FsmFloat speedInKmPerHour;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		[Inject]
		public void PostInject(IVehicleService vehicleService)
		{
			vehicleService.SubscribeVehicleReady(() => {
				query = vehicleService.MainVehicle.Dynamics;
            });
		}

		public override void OnEnter()
		{
			base.OnEnter();
			DoGetSpeed();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoGetSpeed();
		}

		private void DoGetSpeed()
		{
            // Writes 0 until the vehicle-ready callback has run.
            speedInKmPerHour.Value = query != null ? query.VehicleRigidbody.SpeedInMeterPerSecond() : 0.0f;
		}
    }
}
