using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// An event the instructor starts on the simulator, by the action id of its button.
	/// </summary>
	public class PIEventNetMessage : BaseNetMessage
	{
		public int actionId;

		public PIEventNetMessage()
		{
		}

		public PIEventNetMessage(int actionId)
		{
			this.actionId = actionId;
		}

		public override void Deserialize(NetworkReader reader)
		{
			actionId = reader.ReadInt32();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(actionId);
		}
	}
}
