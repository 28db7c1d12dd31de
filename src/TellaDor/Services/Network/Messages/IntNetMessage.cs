using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// Signal an int event from client to be applied in server.
	/// </summary>
	public class IntNetMessage : BaseNetMessage
	{
		/// <summary>
		/// Sent as a full 32-bit int.
		/// </summary>
		public int value;

		/// <summary>
		/// Constructor with no parameters.
		/// </summary>
		public IntNetMessage()
		{
			
		}

		/// <summary>
		/// Constructor used to create the actual message associated with Int.
		/// </summary>
		/// <param name="value">The value</param>
		public IntNetMessage(int value)
		{
			this.value = value;
		}

		/// <summary>
		/// Read the network message from reader.
		/// </summary>
		/// <param name="reader">NetworkReader instance.</param>
		public override void Deserialize(NetworkReader reader)
		{
			// Reads back the 32-bit int written by Serialize.
			value = reader.ReadInt32();
		}

		/// <summary>
		/// Write the network message to writer.
		/// </summary>
		/// <param name="writer">NetworkWriter instance.</param>
		public override void Serialize(NetworkWriter writer)
		{
			// Writes the one int that Deserialize reads.
			writer.Write(value);
		}
	}
}
