using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// Where an object being created over the network is to be placed, and on which lane point
    /// (-1 when it is not on the traffic network).
    /// </summary>
    public class TargetTransform
    {
        public Vector3 position;
        public Quaternion rotation;
        public int laneIndex;
        public int pointIndex;

        public TargetTransform(Vector3 position, Quaternion rotation, int laneIndex, int pointIndex)
        {
            this.position = position;
            this.rotation = rotation;
            this.laneIndex = laneIndex;
            this.pointIndex = pointIndex;
        }
    }
}
