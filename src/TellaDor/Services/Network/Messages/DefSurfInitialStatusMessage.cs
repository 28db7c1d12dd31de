using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// A chunk of a deformable surface's stored map sent to a client: the surface id, the map's
	/// total pixel count and this chunk's pixels.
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
			this.texture = new float[count];
			System.Array.Copy(texture, this.texture, count);
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(id);
			writer.Write(pixelsLength);
			writer.Write(texture.Length);
			foreach (float pixel in texture)
				writer.Write(pixel);
		}

		public override void Deserialize(NetworkReader reader)
		{
			id = reader.ReadInt32();
			pixelsLength = reader.ReadInt32();
			texture = new float[reader.ReadInt32()];
			for (int i = 0; i < texture.Length; i++)
				texture[i] = reader.ReadSingle();
		}
	}
}
