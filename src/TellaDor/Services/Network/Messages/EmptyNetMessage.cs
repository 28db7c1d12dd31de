using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// Signal an empty message from server to be applied in client.
	/// </summary>
	public class EmptyNetMessage : BaseNetMessage
	{
	
	}
}
