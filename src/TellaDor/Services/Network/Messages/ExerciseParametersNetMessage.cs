using System;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// Parameters associated with the current exercise.
	/// </summary>
	public class ExerciseParametersNetMessage : BaseNetMessage
	{

		/// <summary>
		/// IExerciseConfiguration reference.
		/// </summary>
		public IExerciseConfiguration ExerciseConfiguration
		{
			get;
			set;
		}
		/// <summary>
		/// Store current exercise parameters.
		/// </summary>
		public Dictionary<string, string> ExerciseParameters
		{
			get;
			set;
		}

		/// <summary>
		/// Constructor with no parameters.
		/// </summary>
		public ExerciseParametersNetMessage()
		{
			// The property starts out null, so this always creates an empty dictionary ready for
			// Deserialize.
			if (ExerciseParameters == null)
			    ExerciseParameters = new Dictionary<string, string>();
		}

		/// <summary>
		/// Constructor used to create the actual message associated with simulation parameters.
		/// </summary>
		/// <param name="exerciseConfiguration">
		/// The IExerciseConfiguration reference.
		/// </param>
		/// <param name="exerciseParameters">
		/// The dictionary of exercise parameters.
		/// </param>
		public ExerciseParametersNetMessage(IExerciseConfiguration exerciseConfiguration, Dictionary<string, string> exerciseParameters)
		{
			ExerciseConfiguration = exerciseConfiguration;
			ExerciseParameters          = exerciseParameters;
		}

		/// <summary>
		/// Read the network message from reader.
		/// </summary>
		/// <param name="reader">NetworkReader instance.</param>
		public override void Deserialize(NetworkReader reader)
		{
			// Only the template Id is sent; the receiver rebuilds a bare template from it.
			IExerciseTemplate exerciseTemplate = new ExerciseTemplate();
			exerciseTemplate.Id = reader.ReadString();
			ExerciseConfiguration = new ExerciseConfiguration(exerciseTemplate);
			
			ExerciseConfiguration.Id = reader.ReadString();
			ExerciseConfiguration.Title = reader.ReadString();
			ExerciseConfiguration.Description = reader.ReadString();

			// The count is sent as text and parsed here; a non-numeric string makes Int32.Parse
			// throw.
			int parametersCount = Int32.Parse(reader.ReadString());
			for (int i = 0; i < parametersCount; i++)
			{
				string key = reader.ReadString();
				string value = reader.ReadString();
				// The indexer keeps the last value when a key repeats, and entries already there
				// are kept.
				ExerciseParameters[key] = value;
			}
		}

		/// <summary>
		/// Write the network message to writer.
		/// </summary>
		/// <param name="writer">NetworkWriter instance.</param>
		public override void Serialize(NetworkWriter writer)
		{
			IExerciseTemplate exerciseTemplate = ExerciseConfiguration.ExerciseTemplate;
			
			writer.Write(exerciseTemplate.Id);
			
			writer.Write(ExerciseConfiguration.Id);
			writer.Write(ExerciseConfiguration.Title);
			writer.Write(ExerciseConfiguration.Description);
			
			// Written as a string so it matches the Int32.Parse on read.
			writer.Write(ExerciseParameters.Keys.Count.ToString());
			foreach (string key in ExerciseParameters.Keys)
			{
				string value = ExerciseParameters[key];
				writer.Write(key);
				writer.Write(value);
			}
		}
	}
}
