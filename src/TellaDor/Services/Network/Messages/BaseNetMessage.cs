using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// Base of the messages the simulators exchange.
	/// </summary>
	public abstract class BaseNetMessage : MessageBase
	{
	}
}
