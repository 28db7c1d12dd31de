using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Whether an object is inside a trigger area of the exercise.
    /// </summary>
    public interface IIsInsideTrigger
    {
        bool IsInside(GameObject target, Collider trigger);
    }
}
