/*
 * Packs a snapshot of particle transforms into a ParticlesData instance for the network. It holds
 * a list of byte-compressed transforms, a list of position correctors with full-float positions,
 * and a timestamp. Serialize writes each list as an Int16 count followed by its entries, then the
 * timestamp. Deserialize reads in that same order into new arrays and assigns them to Data.
 */
using System;
using static TransformDataCompressor;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	public class ParticlesDataNetMessage : BaseNetMessage
	{
		public ParticlesData Data { get; set; }

		public ParticlesDataNetMessage()
		{
			Data = new ParticlesData();
		}

		/// <summary>
		/// The finalizer clears both arrays and the timestamp and then drops Data. It runs only
		/// when the garbage collector finalizes the message.
		/// </summary>
		~ParticlesDataNetMessage()
		{
			Data.transformsData = null;
			Data.positionCorrector = null;
			Data.timeStamp = 0;
			Data = null;
		}

		public override void Serialize(NetworkWriter writer)
		{
			try
			{			
				//Serialize transformsData
				int length = Data.transformsData.GetLength(0);
				// Each list's count is written as Int16, matching the ReadInt16 in Deserialize, so
				// a list can hold at most 32767 entries.
				writer.Write((Int16)length);
			
				for (int i = 0; i < length; i++)
				{
					// The field order and widths here must match Deserialize exactly: Int16 id,
					// three byte deltas, three byte rotations, then a byte scale.
					writer.Write(Data.transformsData[i].Id);
					writer.Write(Data.transformsData[i].deltaPosition.x);
					writer.Write(Data.transformsData[i].deltaPosition.y);
					writer.Write(Data.transformsData[i].deltaPosition.z);
					writer.Write(Data.transformsData[i].rotation.x);
					writer.Write(Data.transformsData[i].rotation.y);
					writer.Write(Data.transformsData[i].rotation.z);
					writer.Write(Data.transformsData[i].scale);
				}
			
				//Serialize positionCorrectorsData
				length = Data.positionCorrector.GetLength(0);
				writer.Write((Int16)length);
				for (int i = 0; i < length; i++)
				{
					// Corrector positions are full floats, unlike the byte deltas above, while
					// rotation and scale stay as bytes.
					writer.Write(Data.positionCorrector[i].Id);
					writer.Write(Data.positionCorrector[i].position.x);
					writer.Write(Data.positionCorrector[i].position.y);
					writer.Write(Data.positionCorrector[i].position.z);
					writer.Write(Data.positionCorrector[i].rotation.x);
					writer.Write(Data.positionCorrector[i].rotation.y);
					writer.Write(Data.positionCorrector[i].rotation.z);
					writer.Write(Data.positionCorrector[i].scale);
				}

				// The timestamp comes after both lists, and Deserialize reads it with ReadSingle.
				writer.Write(Data.timeStamp);
			}
			catch (Exception)
			{
				throw;
			}
		}

		public override void Deserialize(NetworkReader reader)
		{
			//Deserialize transformsData
			int length = reader.ReadInt16();
			CompressedTransformsData[] transformsData = new CompressedTransformsData[length];
			// A count of zero gives an empty array, and reading goes straight on to the next
			// count.
			for (int i = 0; i < length; i++)
			{
				transformsData[i].Id = reader.ReadInt16();
				transformsData[i].deltaPosition.x = reader.ReadByte();
				transformsData[i].deltaPosition.y = reader.ReadByte();
				transformsData[i].deltaPosition.z = reader.ReadByte();
				transformsData[i].rotation.x = reader.ReadByte();
				transformsData[i].rotation.y = reader.ReadByte();
				transformsData[i].rotation.z = reader.ReadByte();
				transformsData[i].scale = reader.ReadByte();
			}
			
			Data.transformsData = transformsData;
			
			//Deserialize positionCorrector
			length = reader.ReadInt16();
			PositionTransformDataCorrector[] correctorsData = new PositionTransformDataCorrector[length];
			for (int i = 0; i < length; i++)
			{
				correctorsData[i].Id = reader.ReadInt16();
				correctorsData[i].position.x = reader.ReadSingle();
				correctorsData[i].position.y = reader.ReadSingle();
				correctorsData[i].position.z = reader.ReadSingle();
				correctorsData[i].rotation.x = reader.ReadByte();
				correctorsData[i].rotation.y = reader.ReadByte();
				correctorsData[i].rotation.z = reader.ReadByte();
				correctorsData[i].scale = reader.ReadByte();
			}

			// The timestamp is read before positionCorrector is assigned. Only the order of reads
			// matters here, because both values are set on the same Data.
			Data.timeStamp = reader.ReadSingle();
			Data.positionCorrector = correctorsData;
		}
	}
}
