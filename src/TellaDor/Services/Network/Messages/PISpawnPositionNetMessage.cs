/*
 * Network message carrying a spawn position and rotation as seven raw 32-bit values. Serialize
 * writes each float's bit pattern as an int, and Deserialize rebuilds the floats from those bits
 * in the same order, so the values come back exactly.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// A spawn pose requested or broadcast between the instructor and student stations.
	/// </summary>
	public class PISpawnPositionNetMessage : BaseNetMessage
	{
		public Vector3 position;
		public Quaternion rotation;

		public PISpawnPositionNetMessage()
		{
		}

		public PISpawnPositionNetMessage(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}

		public override void Deserialize(NetworkReader reader)
		{
			// C# evaluates arguments left to right, so the Read calls take x, y, z and then x, y,
			// z, w in the order Serialize wrote them.
			position = new Vector3(Read(reader), Read(reader), Read(reader));
			rotation = new Quaternion(Read(reader), Read(reader), Read(reader), Read(reader));
		}

		public override void Serialize(NetworkWriter writer)
		{
			// Seven values of 4 bytes each make 28 bytes per message body.
			foreach (var value in new[] { position.x, position.y, position.z, rotation.x, rotation.y, rotation.z, rotation.w })
				writer.Write(BitConverter.SingleToInt32Bits(value));
		}

		/// <summary>
		/// Reinterprets the int's bits as a float, with no numeric conversion.
		/// </summary>
		private static float Read(NetworkReader reader) => BitConverter.Int32BitsToSingle(reader.ReadInt32());
	}
}
