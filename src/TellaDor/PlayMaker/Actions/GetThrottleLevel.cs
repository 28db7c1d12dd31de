/*
 * Polls the data bus for the GasPedal value and stores it in ThrottleLevel, once on entry or every
 * frame.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;
using VehicleDynamics.Sensor;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("Gets throttle pression level and store it in a Float Variable")]

	public class GetThrottleLevel : FsmStateAction
	{
		private IDataBusService busService;

		public FsmFloat ThrottleLevel;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		[Inject]
		public void PostInject(IDataBusService busService)
		{
			this.busService = busService;
		}

		public override void OnEnter()
		{
			DoGetThrottleLevelLevel();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoGetThrottleLevelLevel();
		}

		private void DoGetThrottleLevelLevel()
		{
			// While the bus is missing or not ready, ThrottleLevel keeps its previous value.
			if (busService.IsNotNull() && busService.IsServiceReady) {
                float currentThrottle = 0.0f;
                // TryRead's bool result is not checked. Whatever value it assigns to the out
                // parameter is stored as is.
                busService.TryRead(DataBusKey.GasPedal, out currentThrottle);
                ThrottleLevel.Value = currentThrottle;
			}
		}
	}
}
