/*
 * Stores whether the button for the action id in input is held, as reported by the input service,
 * in status, once on entry or every frame. It works for whichever action id is configured.
 */
using HutongGames.PlayMaker;
using Zenject;
using TellaDor.Services;
using Rewired;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("Gets the security belt status of the User Vehicle and store it in a Bool Variable")]
	public class GetInputStatus : FsmStateAction
	{
		[UIHint(UIHint.Variable), RequiredField]
		public FsmBool status;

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
			// The button is read only once the service reports ready. Before that, status keeps
			// its last value.
			if (inputService.IsNotNull() && inputService.IsServiceReady)
				status.Value = inputService.GetButton(input.Value);
		}
	}
}
