using System;
using UnityEngine;

public partial class TransformDataCompressor
{
    /// <summary>
    /// A transform as the settlement reads it: on the server a world pose, on the client a decoded
    /// delta or, for correctors, a full position.
    /// </summary>
    public struct RawTransformData
    {
        public short Id;
        public Vector3 position;
        public Quaternion rotation;
        public float scale;
        public bool isPositionCorrection;
    }

    /// <summary>
    /// Full position of a transform, sent in the rolling window so the deltas cannot drift.
    /// </summary>
    public struct PositionTransformDataCorrector
    {
        public short Id;
        public Vector3 position;
        public ByteVector3 rotation;
        public byte scale;
    }

    /// <summary>
    /// Last and new pose of a transform and its life state.
    /// </summary>
    public struct ProcessedTransformData
    {
        public transformState state;
        public Vector3 lastPosition;
        public Vector3 deltaPosition;
        public Vector3 newPosition;
        public Quaternion lastRotation;
        public Quaternion newRotation;
        public float lastScale;
        public float newScale;
    }

    private ProcessedTransformData[] processedData;

    public event Action<ProcessedTransformData[], float> OnDataUpdated;
}
