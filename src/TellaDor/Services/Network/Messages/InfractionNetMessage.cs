/*
 * Carries one infraction record in an InfractionNetData instance, filled by AddData. The record is
 * written as two ids narrowed to Int16, then the locution string, the time and the points.
 */
using System;
using NetClientEvents;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// Infraction message to notify server about a new infraction.
	/// </summary>
	public class InfractionNetMessage : BaseNetMessage
	{
		public InfractionNetData Data { get; set; }

		public InfractionNetMessage()
		{
			Data = new InfractionNetData();
		}

		~InfractionNetMessage()
		{
			Data = null;
		}

		public void AddData(int infId, int catId, string loc, float time, int points)
		{
			Data.infractionId = infId;
			Data.categoryId = catId;
			Data.locution = loc;
			Data.time = time;
			Data.points = points;
		}

		public override void Serialize(NetworkWriter writer)
		{
			// The ids are narrowed to Int16 to match the ReadInt16 calls in Deserialize, so ids
			// outside -32768..32767 do not come back unchanged.
			writer.Write((Int16)Data.infractionId);
			writer.Write((Int16)Data.categoryId);
			writer.Write(Data.locution);
			writer.Write(Data.time);
			writer.Write(Data.points);
		}

		public override void Deserialize(NetworkReader reader)
		{
			Data.infractionId = reader.ReadInt16();
			Data.categoryId = reader.ReadInt16();
			Data.locution = reader.ReadString();
			Data.time = reader.ReadSingle();
			Data.points = reader.ReadInt16();
		}
	}
}
