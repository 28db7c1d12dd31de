using System;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// Signal an error from server to be applied in client.
	/// </summary>
	public class ErrorNetMessage : BaseNetMessage
	{
		public NetError errorId;

		/// <summary>
		/// Constructor with no parameters.
		/// </summary>
		public ErrorNetMessage()
		{
		}

		/// <summary>
		/// Constructor used to create the actual message associated with network errors (using NetError).
		/// </summary>
		/// <param name="id">
		/// The NetError choice.
		/// </param>
		public ErrorNetMessage(NetError id)
		{
			errorId = id;
		}
        
		/// <summary>
		/// Read the network message from reader.
		/// </summary>
		/// <param name="reader">NetworkReader instance.</param>
		public override void Deserialize(NetworkReader reader)
		{
			// The error code travels as Int16.
			errorId = (NetError)reader.ReadInt16();
		}

		/// <summary>
		/// Write the network message to writer.
		/// </summary>
		/// <param name="writer">NetworkWriter instance.</param>
		public override void Serialize(NetworkWriter writer)
		{
			writer.Write((Int16)errorId);
		}
	}
}
