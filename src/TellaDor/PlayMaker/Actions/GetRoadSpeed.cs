/*
 * Stores the speed of the user's lane from the traffic service, plus modifier, in maxRoadSpeed,
 * once on entry or every frame.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle")]

	public class GetRoadSpeed : FsmStateAction
	{
		public FsmFloat maxRoadSpeed;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		public float modifier = 0.0f;
		private ITrafficService TraficService;

		[Inject]
		public void PostInject(ITrafficService TraficService)
		{
			this.TraficService = TraficService;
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
			// Without a ready service the result is positive infinity. For example, lane speed 50
			// with modifier 10 gives 60, and modifier 0 passes the lane speed through.
			maxRoadSpeed.Value = TraficService != null && TraficService.IsServiceReady ? TraficService.GetUserLaneSpeed() + modifier : float.PositiveInfinity;
		}
	}
}
