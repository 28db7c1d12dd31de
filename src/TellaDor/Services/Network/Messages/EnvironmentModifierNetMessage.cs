/*
 * Defines the shared base for these network messages and two messages that change the environment.
 * The base's Serialize and Deserialize write and read nothing, so a subclass with no payload, such
 * as the empty message, sends no bytes. One subclass names a modifier by type and id, and the
 * other names a weather type.
 */
using System;
using TellaDor.Services.EnvironmentService;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	public class BaseNetMessage : MessageBase
	{
		public BaseNetMessage()
		{
		}

		public override void Serialize(NetworkWriter writer)
		{
		}

		public override void Deserialize(NetworkReader reader)
		{
		}
	}

	public class ChangeEnvironmentModifierNetMessage : BaseNetMessage
	{
		public EnvironmentUtils.ModifierType type;
		public string                        id;

		public ChangeEnvironmentModifierNetMessage(IModifierEnvironment modifier)
		{
			type = EnvironmentUtils.GetModifierType(modifier);
			// For an Invalid type the id is not copied and keeps its default null.
			if (!type.Equals(EnvironmentUtils.ModifierType.Invalid))
				id = modifier.ConfigurationId;
		}

		public ChangeEnvironmentModifierNetMessage(EnvironmentUtils.ModifierType modifierType, string modifierName)
		{
			type = modifierType;
			id = modifierName;
		}

		public override void Deserialize(NetworkReader reader)
		{
			type = (EnvironmentUtils.ModifierType)reader.ReadInt32();
			id = reader.ReadString();
		}

		public override void Serialize(NetworkWriter writer)
		{
			writer.Write((int)type);
			writer.Write(id);
		}
	}

	public class ChangeEnvironmentWeatherNetMessage : BaseNetMessage
	{
		public EnvironmentParams.TWeather modifierType;

		public ChangeEnvironmentWeatherNetMessage()
		{
		}

		public ChangeEnvironmentWeatherNetMessage(EnvironmentParams.TWeather type)
		{
			modifierType = type;
		}
        
		public override void Deserialize(NetworkReader reader)
		{
			modifierType = (EnvironmentParams.TWeather)reader.ReadInt16();
		}

		public override void Serialize(NetworkWriter writer)
		{
			// Weather goes out as Int16 while the modifier type above goes out as Int32, and each
			// Deserialize has to read the same width that was written.
			writer.Write((Int16)modifierType);
		}
	}
}
