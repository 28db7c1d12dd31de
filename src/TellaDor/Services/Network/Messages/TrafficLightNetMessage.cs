using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// The state of one traffic light, sent from the simulation station to the other stations.
	/// </summary>
	public class TrafficLightNetMessage : BaseNetMessage
	{
		public int trafficLightId;
		public int lightOn;
		public int timer;
		public int rotX;

		public override void Deserialize(NetworkReader reader)
		{
			trafficLightId = reader.ReadInt32();
			lightOn = reader.ReadInt32();
			timer = reader.ReadInt32();
			rotX = reader.ReadInt32();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(trafficLightId);
			writer.Write(lightOn);
			writer.Write(timer);
			writer.Write(rotX);
		}
	}
}
