/*
 * Sends a compressed vertex array, held in a DeformableTerrainStatusData instance, as an Int16
 * count followed by one Int32 per element. Deserialize builds a new array of that length and then
 * assigns it to Data.
 */
using System;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	public class DeformableTerrainStatusNetMessage : BaseNetMessage
	{
		public DeformableTerrainStatusData Data { get; set; }

		public DeformableTerrainStatusNetMessage()
		{
			Data = new DeformableTerrainStatusData();
		}

		~DeformableTerrainStatusNetMessage()
		{
			Data.VertexesCompressed = null;
			Data = null;
		}

		public override void Serialize(NetworkWriter writer)
		{
			try
			{			
				//Serialize VertexesCompressed
				int length = Data.VertexesCompressed.GetLength(0);
				// The count is written as Int16 to match the ReadInt16 in Deserialize, and that
				// field cannot hold a length above 32767.
				writer.Write((Int16)length);
			
				for (int i = 0; i < length; i++)
				{
					writer.Write(Data.VertexesCompressed[i]);
				}
			}
			catch (Exception)
			{
				throw;
			}
		}

		public override void Deserialize(NetworkReader reader)
		{

			//Deserialize terrainDataCompressed
			int length = reader.ReadInt16();
			int[] vertexesCompressed = new int[length];
			for (int i = 0; i < length; i++)
			{
				vertexesCompressed[i] = reader.ReadInt32();
			}

			Data.VertexesCompressed = vertexesCompressed;
		}
	}
}
