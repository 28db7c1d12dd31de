using System;
using UnityEngine;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// A driving-fault detector, a component owned by the infraction service: the service calls
    /// Init when the scene starts and Dispose when it ends; the detector calls FireInfractionEvent
    /// on each fault, which the service hears through OnInfraction.
    /// </summary>
    public abstract class InfractionMonobehaviour : MonoBehaviour
    {
        /// <summary>
        /// The fault's id and category, as the detector is set up.
        /// </summary>
        public InfractionId id;
        public Category category;

        /// <summary>
        /// The message of the fault.
        /// </summary>
        public string locutionKey;

        protected bool _initialized;

        private int eventCount;

        public event Action<InfractionEventData> OnInfraction;

        /// <summary>
        /// How many times the fault was raised.
        /// </summary>
        public virtual int EventCount { get { return eventCount; } }

        public abstract void Init();

        /// <summary>
        /// Whether the fault's condition holds now.
        /// </summary>
        public abstract bool IsInfringing();

        protected virtual void FireInfractionEvent()
        {
            eventCount++;
            OnInfraction?.Invoke(new InfractionEventData(id, category, EventCount, locutionKey, Time.time, 0));
        }

        public virtual void Dispose()
        {
            _initialized = false;
            OnInfraction = null;
        }
    }
}
