using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The LogSim check: AGX objects do not raise the engine's trigger events, so an object is
    /// inside a trigger when its position lies within the trigger's bounds.
    /// </summary>
    public class IsInsideTriggerLogSim : IIsInsideTrigger
    {
        public bool IsInside(GameObject target, Collider trigger)
        {
            return trigger.bounds.Contains(target.transform.position);
        }
    }
}
