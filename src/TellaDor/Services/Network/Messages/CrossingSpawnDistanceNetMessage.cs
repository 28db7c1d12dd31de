using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// Indicates the crossing distance on server.
	/// </summary>
	public class CrossingSpawnDistanceNetMessage : BaseNetMessage
	{
		/// <summary>
		/// Sent as a single float.
		/// </summary>
		public float distance;

		/// <summary>
		/// Constructor with no parameters.
		/// </summary>
		public CrossingSpawnDistanceNetMessage()
		{
		}

		/// <summary>
		/// Constructor used to create the actual message associated with the crossing distance.
		/// </summary>
		/// <param name="distance">The distance between origin and crossing A &amp; A'</param>
		public CrossingSpawnDistanceNetMessage(float distance)
		{
			this.distance = distance;
		}

		/// <summary>
		/// Read the network message from reader.
		/// </summary>
		/// <param name="reader">NetworkReader instance.</param>
		public override void Deserialize(NetworkReader reader)
		{
			// Reads back the single float written by Serialize.
			distance = reader.ReadSingle();
		}

		/// <summary>
		/// Write the network message to writer.
		/// </summary>
		/// <param name="writer">NetworkWriter instance.</param>
		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(distance);
		}
	}
}
