/*
 * Per-camera flags built from an exercise: userBehavior is true when any exercise template
 * parameter key exactly matches BREATHALYZER_LEVEL, case-sensitively.
 */
using System;
using System.Linq;
using TellaDor.Configuration;
using TellaDor.Services.AWSCamera;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Zenject;
using Object = System.Object;

namespace TellaDor.Services
{
	public class CamParams
	{
		public bool userBehavior = false;

		public CamParams ()
		{
			return;
		}

		public CamParams (IExerciseConfiguration exercise)
		{
			userBehavior = exercise.ExerciseTemplate.Parameters.ToList().Any(x => x.key.Equals("BREATHALYZER_LEVEL"));

			return;
		}
	}
}
