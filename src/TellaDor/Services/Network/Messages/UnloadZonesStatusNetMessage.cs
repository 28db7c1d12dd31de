/*
 * Sends per-zone unload status, an array of id and value pairs held in UnloadZonesStatusData. The
 * array goes out as an Int16 count, then an id and a float value for each zone, which Deserialize
 * reads back as Int32 and Single.
 */
using System;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	public class UnloadZonesStatusNetMessage : BaseNetMessage
	{
		public UnloadZonesStatusData Data { get; set; }

		public UnloadZonesStatusNetMessage()
		{
			Data = new UnloadZonesStatusData();
		}

		~UnloadZonesStatusNetMessage()
		{
			Data.zonesData = null;
			Data = null;
		}

		public override void Serialize(NetworkWriter writer)
		{
			try
			{			
				//Serialize zonesData
				int length = Data.zonesData.GetLength(0);
				// The count is written as Int16 to match ReadInt16 in Deserialize, which limits
				// the array to 32767 zones.
				writer.Write((Int16)length);
			
				for (int i = 0; i < length; i++)
				{
					writer.Write(Data.zonesData[i].id);
					writer.Write(Data.zonesData[i].value);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		public override void Deserialize(NetworkReader reader)
		{
			//Deserialize zonesData
			int length = reader.ReadInt16();
			UnloadZonesStatusData.ZoneData[] zonesData = new UnloadZonesStatusData.ZoneData[length];
			for (int i = 0; i < length; i++)
			{
				zonesData[i].id = reader.ReadInt32();
				zonesData[i].value = reader.ReadSingle();
			}
			
			Data.zonesData = zonesData;
		}
	}
}
