/*
 * Keeps the current target value for each driving control in a map and raises OnTargetChange on
 * every SetTarget. Point totals come from an InfractionDriverTarget that InitializeInScene builds
 * only when the exercise has a training-manager exercise. Readiness is signalled in both cases,
 * and FinalizeInScene passes finalization on to that target when it exists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
	public class DriverTargetService : IDriverTargetService
	{

		private Dictionary<TargetKey, ITargetValue> _targetDictionary = new Dictionary<TargetKey, ITargetValue>();

		[Zenject.Inject]
		private Infraction.IInfractionService infractionService;

		private InfractionDriverTarget _infractionDriveTarget;

		public string ServiceName { get { return GetType().ToString(); } }

		public bool IsServiceReady { private set; get; }

		public event ServiceReady OnServiceReady;
		public event ServiceInitializationFailed OnServiceFailed;
		public event TargetChange OnTargetChange;

		/// <summary>
		/// Both point properties read the infraction target, which is created only when the
		/// exercise had a training-manager exercise; otherwise reading them throws.
		/// </summary>
		public int MaxPoints { get { return _infractionDriveTarget.MaxPoints; } }

		public int CurrentPoints { get { return _infractionDriveTarget.CurrentPoints; } }

		public void InitializeInScene (Configuration.IExerciseConfiguration exerciseConfiguration)
		{
			if (exerciseConfiguration.TrainingManagerExercise == null) {
				Initialized ();
				return;
			}

			_infractionDriveTarget = new InfractionDriverTarget (exerciseConfiguration, infractionService);

			Initialized ();
		}

		private void Initialized ()
		{
			IsServiceReady = true;
			if (OnServiceReady != null)
				OnServiceReady (this);
		}

		public void FinalizeInScene ()
		{
			if (_infractionDriveTarget != null)
				_infractionDriveTarget.FinalizeInScene ();

		}

		public void OnExerciseEndInScene ()
		{
		}

		/// <summary>
		/// Returns null for a key that has never been set.
		/// </summary>
		public ITargetValue GetTarget (TargetKey targetType)
		{
			ITargetValue targetValue;
			return _targetDictionary.TryGetValue (targetType, out targetValue) ? targetValue : null;
		}

		/// <summary>
		/// Adds or replaces the value for the key; the event fires on every call, even when the
		/// same value is set again, and null values are stored too.
		/// </summary>
		public void SetTarget (TargetKey targetType, ITargetValue targetValue)
		{
			if (_targetDictionary.ContainsKey (targetType))
				_targetDictionary [targetType] = targetValue;
			else
				_targetDictionary.Add (targetType, targetValue);

			if (OnTargetChange != null)
				OnTargetChange (targetType, targetValue);
		}

		public enum TargetKey
		{
			Accelerator, Clutch, Brake, Speedometer, Tachometer
		}
	}
}
