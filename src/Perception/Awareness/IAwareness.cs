using UnityEngine;

namespace Perception.Awareness
{
    /// <summary>
    /// The observer that perceives stimuli: where it is and where it looks.
    /// </summary>
    public interface IAwareness
    {
        Vector3 Position { get; }
        Vector3 Forward { get; }
        Vector3 Up { get; }
    }
}
