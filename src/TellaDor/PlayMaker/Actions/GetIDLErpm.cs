/*
 * Stores the engine's IdleRpm, not its current speed, in AngularSpeedInRpm, once on entry or every
 * frame. The engine is fetched in the vehicle-ready callback.
 */
using HutongGames.PlayMaker;
using Zenject;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("Gets the RPM")]
	public class GetIDLErpm : FsmStateAction
	{
		private IEngine engine;

		public FsmFloat AngularSpeedInRpm;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		[Inject]
		public void PostInject(IVehicleService vehicleService)
		{
			vehicleService.SubscribeVehicleReady(() => { engine = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>(); });
		}

		public override void OnEnter()
		{
			base.OnEnter();
       DoGetRPM();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoGetRPM();
		}

		private void DoGetRPM()
		{
			// Writes 0 until the vehicle-ready callback has supplied the engine.
			AngularSpeedInRpm.Value = engine != null ? engine.IdleRpm : 0.0f;
		}
	}
}
