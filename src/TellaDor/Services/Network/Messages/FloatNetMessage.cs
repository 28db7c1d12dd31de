using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// Signal a float event from client to be applied in server.
	/// </summary>
	public class FloatNetMessage : BaseNetMessage
	{
		/// <summary>
		/// Sent as a single float.
		/// </summary>
		public float value;

		/// <summary>
		/// Constructor with no parameters.
		/// </summary>
		public FloatNetMessage()
		{
			
		}

		/// <summary>
		/// Constructor used to create the actual message associated with Float.
		/// </summary>
		/// <param name="distance">The distance</param>
		public FloatNetMessage(float distance)
		{
			// The value travels on its own, with no unit attached.
			value = distance;
		}

		/// <summary>
		/// Read the network message from reader.
		/// </summary>
		/// <param name="reader">NetworkReader instance.</param>
		public override void Deserialize(NetworkReader reader)
		{
			// Reads back the single float written by Serialize.
			value = reader.ReadSingle();
		}

		/// <summary>
		/// Write the network message to writer.
		/// </summary>
		/// <param name="writer">NetworkWriter instance.</param>
		public override void Serialize(NetworkWriter writer)
		{
			// Writes the one float that Deserialize reads.
			writer.Write(value);
		}
	}
}
