/*
 * Reads the axis value for the action id held in input from the injected input service and stores
 * it in status, once on entry or every frame.
 */
using HutongGames.PlayMaker;
using Zenject;
using TellaDor.Services;
using Rewired;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("Gets axis value from input")]
	public class GetInputAxisStatus : FsmStateAction
	{
		[UIHint(UIHint.Variable), RequiredField]
		public FsmFloat status;

		[ActionIdProperty(typeof(RewiredActions))]
		public FsmInt input;
		private IInputService inputService;

		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		[Inject]
		public void PostInject(IInputService inputService)
		{
			this.inputService = inputService;
		}

		public override void OnEnter()
		{
			base.OnEnter();
			DoGetInput();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			DoGetInput();
		}

		public void DoGetInput()
		{
			// When the service is missing or not ready, status keeps its last value instead of
			// dropping to zero.
			if (inputService.IsNotNull() && inputService.IsServiceReady)
				status.Value = (inputService.GetAxis(input.Value));
		}
	}
}
