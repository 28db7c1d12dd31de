// Stand-in for the Leap Motion Unity module's LeapVRTemporalWarping: keeps the device offsets set on it.
using UnityEngine;

namespace Leap.Unity
{
    public class LeapVRTemporalWarping : MonoBehaviour
    {
        public bool allowManualDeviceOffset;
        public float deviceOffsetYAxis;
        public float deviceOffsetZAxis;
        public float deviceTiltXAxis;
    }
}
