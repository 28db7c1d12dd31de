/*
 * Shared base for PlayMaker actions that set one PassengerAnimationController parameter. OnEnter
 * resolves the controller and calls the subclass's SetParameter once. It then finishes, or if
 * everyFrame is set it keeps calling SetParameter from OnUpdate.
 */
using HutongGames.PlayMaker;

namespace TellaDor.Services.Passengers.FSM
{
	public abstract class SetPassengerAnimatorBase : FsmStateAction
	{
		[RequiredField]
		[ObjectType(typeof(PassengerAnimationController))]
		public FsmObject animatorController;

		[UIHint(UIHint.FsmEnum),ObjectType(typeof(PassengerAnimationController.PassengerParameter)),
		RequiredField]
		[Tooltip("The animator parameter")]
		public FsmEnum parameter;

		
		[Tooltip("Repeat every frame.")]
		public bool everyFrame;

		protected abstract void SetParameter();

		protected PassengerAnimationController controller;

		public override void Reset()
		{
			everyFrame = false;
			animatorController = null;
			parameter          = PassengerAnimationController.PassengerParameter.AscendingStairs;
		}

		public override void OnEnter()
		{
			// An empty slot, or a value that is not a PassengerAnimationController, finishes the
			// action without setting any parameter.
			if (animatorController == null)
			{
				Finish();
				return;
			}
			controller = animatorController.Value as PassengerAnimationController;

			if (controller == null)
			{
				Finish();
				return;
			}
			SetParameter();

			if (!everyFrame)
			{
				Finish();
			}
		}

		public override void OnUpdate()
		{
			SetParameter();
		}
	}
}
