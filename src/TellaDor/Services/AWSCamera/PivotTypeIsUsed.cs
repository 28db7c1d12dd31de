using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// The camera offsets of a pivot entry, for normal screens and for VR.
    /// </summary>
    public partial class PivotTypeIsUsed
    {
        public Vector3 positionOffset;
        public Vector3 positionOffsetVR;
        public Vector3 rotationOffset;
        public Vector3 rotationOffsetVR;
    }
}
