/*
 * Stands in for the infraction service without tracking any infractions. InitializeInScene marks
 * it ready and raises OnServiceReady, and OnExerciseEndInScene clears the ready flag. Every query
 * returns a neutral value: counts of 0, display reported as on, and a new empty list on each call.
 * Subscriptions are accepted and discarded, so callbacks are never invoked and OnServiceFailed is
 * never raised.
 */
using System;
using System.Collections.Generic;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class DummyInfractionService : IInfractionService
    {
        #region IService
        /// <summary>
        /// Has no setter or initializer, so it stays null; the current point properties likewise
        /// stay 0.
        /// </summary>
        public string ServiceName { get; }
        public bool IsServiceReady { get; private set; }

        public int SecurityMaxPoints { get; set; }
        public int EfficiencyMaxPoints { get; set; }
        public int SecurityCurrentPoints { get; }
        public int EfficiencyCurrentPoints { get; }

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        #endregion

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void FinalizeInScene() { }

        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        #region IInfractionService
        public int Count(Category category)
        {
            return 0;
        }

        public void SubscribeAnyInfraction(Action<InfractionEventData> callback) { }
        public void UnSubscribeAnyInfraction(Action<InfractionEventData> callback) { }
        public void SubscribeInfractionPoints(Action<InfractionPointsData> OnInfractionPoints) { }
        public void UnSubscribeInfractionPoints(Action<InfractionPointsData> OnInfractionPoints) { }

        public int Count(InfractionId id)
        {
            return 0;
        }

        public void SetDisplayInfractions(bool display) { }

        public bool GetDisplayInfractions()
        {
            return true;
        }
       public List<InfractionEventData> GetInfractionList()
        {
            return new List<InfractionEventData>();
        }

        #endregion
    }
}
