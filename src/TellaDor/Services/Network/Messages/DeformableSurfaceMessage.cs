/*
 * Carries a deformable-surface on/off flag and a snow thickness mode across the network, written
 * as a boolean followed by the mode's Int32 value.
 */
using TellaDor.Services.EnvironmentService;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	public class DeformableSurfaceMessage : BaseNetMessage
	{
		public bool                 value;
		public ThicknessSnowMode thicknessSnowMode;

		public DeformableSurfaceMessage()
		{
		}

		public DeformableSurfaceMessage(bool enable, ThicknessSnowMode thickness)
		{
			value = enable;
			thicknessSnowMode = thickness;
		}

		public override void Deserialize(NetworkReader reader)
		{
			value = reader.ReadBoolean();
			// The mode is cast back from its Int32 with no range check, so sender and receiver
			// need the same enum values.
			thicknessSnowMode = (ThicknessSnowMode)reader.ReadInt32();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write(value);
			writer.Write((int)thicknessSnowMode);
		}
	}
}
