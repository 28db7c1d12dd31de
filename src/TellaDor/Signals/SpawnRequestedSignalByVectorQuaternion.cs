using UnityEngine;

namespace TellaDor.Signals
{
    /// <summary>
    /// Asks for the user's vehicle to be placed at a position and rotation.
    /// </summary>
    public class SpawnRequestedSignalByVectorQuaternion
    {
        public Vector3 Position { get; private set; }
        public Quaternion Rotation { get; private set; }

        public SpawnRequestedSignalByVectorQuaternion(Vector3 position, Quaternion rotation)
        {
            Position = position;
            Rotation = rotation;
        }
    }
}
