using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// Signal a bool event from client to be applied in server.
	/// </summary>
	public class SingleBoolNetMessage : BaseNetMessage
	{
		/// <summary>
		/// Sent as a single bool.
		/// </summary>
		public bool value;

		/// <summary>
		/// Constructor with no parameters.
		/// </summary>
		public SingleBoolNetMessage()
		{
			
		}

		/// <summary>
		/// Constructor used to create the actual message associated with the bool.
		/// </summary>
		/// <param name="value">The value</param>
		public SingleBoolNetMessage(bool value)
		{
			this.value = value;
		}

		/// <summary>
		/// Read the network message from reader.
		/// </summary>
		/// <param name="reader">NetworkReader instance.</param>
		public override void Deserialize(NetworkReader reader)
		{
			// Reads back the single bool written by Serialize.
			value = reader.ReadBoolean();
		}

		/// <summary>
		/// Write the network message to writer.
		/// </summary>
		/// <param name="writer">NetworkWriter instance.</param>
		public override void Serialize(NetworkWriter writer)
		{
			// Writes the one bool that Deserialize reads.
			writer.Write(value);
		}
	}
}
