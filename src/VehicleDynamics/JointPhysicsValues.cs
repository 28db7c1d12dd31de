using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The cached hydraulic values of one excavator joint: its base rates and gravity factor, the
    /// speed rate applied on top, the transform that gives its direction, its last contact and its
    /// working and compression state.
    /// </summary>
    public struct JointPhysicsValues
    {
        public float baseExtendRate;
        public float baseContractRate;
        public float baseGravityFactor;
        public float modifiedSpeedRate;
        public Transform directionTransform;
        public Vector3 collisionPoint;
        public Vector3 collisionNormal;
        public bool isWorking;
        public float hydraulicCompressionLevel;
    }
}
