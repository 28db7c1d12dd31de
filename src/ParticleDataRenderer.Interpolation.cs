using System.Collections.Generic;
using UnityEngine;

public partial class ParticleDataRenderer
{
    /// <summary>
    /// Pose of one particle in a received update.
    /// </summary>
    private struct InterpolationData
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
        public bool isAlive;
    }

    /// <summary>
    /// The poses of one update with its time stamp.
    /// </summary>
    private struct InterpolationPackage
    {
        public InterpolationData[] InterpolationData;
        public float TimeStamp;

        public InterpolationPackage(InterpolationData[] interpolationData, float timeStamp)
        {
            InterpolationData = interpolationData;
            TimeStamp = timeStamp;
        }
    }

    private Queue<InterpolationData[]> dataQueue;
    private InterpolationPackage FromPackage;
    private InterpolationPackage ToPackage;
}
