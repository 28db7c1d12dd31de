/*
 * PlayMaker action that casts the stored enum to the controller's parameter type and writes its
 * float value into that PassengerAnimationController parameter. The base class runs it once or
 * every frame.
 */
using HutongGames.PlayMaker;

namespace TellaDor.Services.Passengers.FSM
{
	public class SetPassengerAnimatorFloat : SetPassengerAnimatorBase
	{
		[Tooltip("The float value to assign to the animator parameter")]
		public FsmFloat value;

		/// <summary>
		/// Reset our Action options.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			value = null;
		}

		protected override void SetParameter()
		{
			PassengerAnimationController.PassengerParameter parameter = (PassengerAnimationController.PassengerParameter)this.parameter.Value;
			controller.SetFloat(parameter, value.Value);
		}
	}
}
