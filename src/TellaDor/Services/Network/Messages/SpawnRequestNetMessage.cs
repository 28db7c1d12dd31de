/*
 * Network message for a prefab spawn request: a request id, the asset name and the asset's hash.
 */
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// A client's request that the server spawn a networked prefab.
	/// </summary>
	public class SpawnRequestNetMessage : BaseNetMessage
	{
		public int requestId;
		public string assetName;
		public NetworkHash128 assetId;

		public SpawnRequestNetMessage()
		{
		}

		public SpawnRequestNetMessage(int requestId, string assetName, NetworkHash128 assetId)
		{
			this.requestId = requestId;
			this.assetName = assetName;
			this.assetId = assetId;
		}

		/// <summary>
		/// Field order here must match Serialize exactly: id, name, then hash.
		/// </summary>
		public override void Deserialize(NetworkReader reader)
		{
			requestId = reader.ReadInt32();
			assetName = reader.ReadString();
			assetId = reader.ReadNetworkHash128();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(requestId);
			writer.Write(assetName);
			writer.Write(assetId);
		}
	}
}
