using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// Signal the destroy request for networked objects.
	/// </summary>
	public class DestroyRequestNetMessage : BaseNetMessage
	{
		/// <summary>
		/// Sent as a network identity reference, so both ends resolve the same object.
		/// </summary>
		public NetworkIdentity identity;

		/// <summary>
		/// Constructor with no parameters.
		/// </summary>
		public DestroyRequestNetMessage()
		{
		}

		/// <summary>
		/// Constructor used to create the actual message associated with network destroy message (with identity).
		/// </summary>
		/// <param name="identity">
		/// The NetworkIdentity reference.
		/// </param>
		public DestroyRequestNetMessage(NetworkIdentity identity)
		{
			this.identity = identity;
		}

		/// <summary>
		/// Read the network message from reader.
		/// </summary>
		/// <param name="reader">NetworkReader instance.</param>
		public override void Deserialize(NetworkReader reader)
		{
			// Resolves to the local object with the same network id.
			identity = reader.ReadNetworkIdentity();
		}

		/// <summary>
		/// Write the network message to writer.
		/// </summary>
		/// <param name="writer">NetworkWriter instance.</param>
		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(identity);
		}
	}
}
