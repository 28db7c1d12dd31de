/*
 * Exception for failures in FSM state actions, optionally wrapping an inner exception.
 */
namespace TellaDor.PlayMaker
{
    public class FsmStateActionException : System.Exception
	{
		public FsmStateActionException(string message) : base(message) { }
		public FsmStateActionException(string message, System.Exception innerException) : base(message, innerException) { }
	}
}
