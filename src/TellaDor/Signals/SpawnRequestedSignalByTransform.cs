using UnityEngine;

namespace TellaDor.Signals
{
    /// <summary>
    /// Asks for the user's vehicle to be placed at a transform's pose.
    /// </summary>
    public class SpawnRequestedSignalByTransform
    {
        public Transform Transform { get; private set; }

        public SpawnRequestedSignalByTransform(Transform transform)
        {
            Transform = transform;
        }
    }
}
