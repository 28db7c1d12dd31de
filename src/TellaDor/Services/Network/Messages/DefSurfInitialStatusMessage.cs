using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// A piece of a deformable surface's offset map, sent to a station that asks for the initial status.
	/// </summary>
	public class DefSurfInitialStatusMessage : BaseNetMessage
	{
		public int id;
		public int pixelsLength;
		public float[] texture;

		public DefSurfInitialStatusMessage()
		{
		}

		public DefSurfInitialStatusMessage(int id, int pixelsLength, int count, float[] texture)
		{
			this.id = id;
			this.pixelsLength = pixelsLength;
			this.texture = texture;
		}

		public override void Deserialize(NetworkReader reader)
		{
			id = reader.ReadInt32();
			pixelsLength = reader.ReadInt32();
			texture = new float[reader.ReadInt32()];
			for (int i = 0; i < texture.Length; i++)
				texture[i] = reader.ReadSingle();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(id);
			writer.Write(pixelsLength);
			writer.Write(texture.Length);
			foreach (float pixel in texture)
				writer.Write(pixel);
		}
	}
}
