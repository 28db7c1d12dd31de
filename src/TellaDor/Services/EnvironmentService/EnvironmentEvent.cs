/*
 * Abstract MonoBehaviour base whose subclasses must provide the OnEnvEvent event.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public abstract class EnvironmentEvent : MonoBehaviour, IEnvironmentEvent
    {
        public abstract event EnvironmentEventDelegate OnEnvEvent;
    }
}
