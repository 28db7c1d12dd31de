using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// The server's answer to a spawn request: the net id of the object spawned for it.
	/// </summary>
	public class SpawnResponseNetMessage : BaseNetMessage
	{
		public int requestId;
		public NetworkInstanceId instanceId;

		public SpawnResponseNetMessage()
		{
		}

		public SpawnResponseNetMessage(int requestId, NetworkInstanceId instanceId)
		{
			this.requestId = requestId;
			this.instanceId = instanceId;
		}

		public override void Deserialize(NetworkReader reader)
		{
			requestId = reader.ReadInt32();
			instanceId = reader.ReadNetworkId();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(requestId);
			writer.Write(instanceId);
		}
	}
}
