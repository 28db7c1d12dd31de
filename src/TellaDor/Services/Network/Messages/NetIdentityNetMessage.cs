/*
 * Network message carrying one networked object's instance id. The empty constructor leaves
 * instanceId at its default until Deserialize fills it.
 */
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// Names a networked object by its instance id.
	/// </summary>
	public class NetIdentityNetMessage : BaseNetMessage
	{
		public NetworkInstanceId instanceId;

		public NetIdentityNetMessage()
		{
		}

		public NetIdentityNetMessage(NetworkInstanceId instanceId)
		{
			this.instanceId = instanceId;
		}

		/// <summary>
		/// Reads the single field that Serialize writes.
		/// </summary>
		public override void Deserialize(NetworkReader reader)
		{
			instanceId = reader.ReadNetworkId();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(instanceId);
		}
	}
}
