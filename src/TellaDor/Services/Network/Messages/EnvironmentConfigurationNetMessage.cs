using System;
using System.Collections.Generic;
using TellaDor.Services.EnvironmentService;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// Environment configuration passed to sync clients with server.
	/// </summary>
	public class EnvironmentConfigurationNetMessage : BaseNetMessage
	{
		/// <summary>
		/// Store the current daytime.
		/// </summary>
		public EnvironmentParams.TDaytime Daytime { get; private set; }
        
		/// <summary>
		/// Store the current weather.
		/// </summary>
		public EnvironmentParams.TWeather Weather { get; private set; }
        
		/// <summary>
		/// Store the current intensity.
		/// </summary>
		public EnvironmentParams.TIntensity Intensity { get; private set; }
        
		/// <summary>
		/// Store the current wind direction.
		/// </summary>
		public EnvironmentParams.TDirection DirectionWind { get; private set; }
        
		/// <summary>
		/// Store the current wind intensity.
		/// </summary>
		public EnvironmentParams.TIntensity IntensityWind { get; private set; }
        
		/// <summary>
		/// Store the current modifiers allowed (events).
		/// </summary>
		public Dictionary<EnvironmentParams.TModifier, bool> CurrentModifierEventsState { get; } = new Dictionary<EnvironmentParams.TModifier, bool>();

		/// <summary>
		/// Constructor with no parameters.
		/// </summary>
		public EnvironmentConfigurationNetMessage()
		{
			// Re-creates the dictionary that the initializer already set up, so Deserialize can
			// fill it.
			CurrentModifierEventsState = new Dictionary<EnvironmentParams.TModifier, bool>();
		}

		/// <summary>
		/// Constructor used to create the actual message associated with current environment configuration.
		/// </summary>
		/// <param name="environmentConfig">
		/// The EnvironmentConfig reference.
		/// </param>
		public EnvironmentConfigurationNetMessage(IEnvironmentConfiguration environmentConfig)
		{
			Daytime              = environmentConfig.CurrentDaytime;
			Weather              = environmentConfig.CurrentWeather;
			Intensity            = environmentConfig.CurrentIntensity;
			DirectionWind        = environmentConfig.CurrentDirectionWind;
			IntensityWind        = environmentConfig.CurrentIntensityWind;
			// This assigns the configuration's dictionary itself, so later changes to it show up
			// in this message.
			CurrentModifierEventsState = environmentConfig.CurrentModifierEventsState;
		}

		/// <summary>
		/// Read the network message from reader.
		/// </summary>
		/// <param name="reader">NetworkReader instance.</param>
		public override void Deserialize(NetworkReader reader)
		{
			Daytime = (EnvironmentParams.TDaytime)reader.ReadInt16();
			Weather = (EnvironmentParams.TWeather)reader.ReadInt16();
			Intensity = (EnvironmentParams.TIntensity)reader.ReadInt16();
			DirectionWind = (EnvironmentParams.TDirection)reader.ReadInt16();
			IntensityWind = (EnvironmentParams.TIntensity)reader.ReadInt16();
			
			//Deserialize CurrentModifierEventsState
			CurrentModifierEventsState.Clear();
			// Five Int16 enum fields come first, then an Int16 count and pairs of Int16 key and
			// bool.
			Int16 length = reader.ReadInt16();
			for (int i = 0; i < length; i++)
				CurrentModifierEventsState.Add((EnvironmentParams.TModifier)reader.ReadInt16(), reader.ReadBoolean());
		}

		/// <summary>
		/// Write the network message to writer.
		/// </summary>
		/// <param name="writer">NetworkWriter instance.</param>
		public override void Serialize(NetworkWriter writer)
		{
			writer.Write((Int16)Daytime);
			writer.Write((Int16)Weather);
			writer.Write((Int16)Intensity);
			writer.Write((Int16)DirectionWind);
			writer.Write((Int16)IntensityWind);
			
			//Serialize CurrentModifierEventsState
			writer.Write((Int16)CurrentModifierEventsState.Count);
			foreach (KeyValuePair<EnvironmentParams.TModifier, bool> state in CurrentModifierEventsState)
			{
				writer.Write((Int16)state.Key);
				writer.Write(state.Value);
			}
			
		}
	}
}
