// Stand-in for UnityEngine.XR.InputTracking (legacy XR): recentering is counted; no tracked pose changes (engine stand-in, not the engine's code).
namespace UnityEngine.XR
{
    public static class InputTracking
    {
        public static bool disablePositionalTracking { get; set; }
        internal static int recenterCount;
        public static void Recenter() => recenterCount++;
        public static Vector3 GetLocalPosition(XRNode node) => Vector3.zero;
        public static Quaternion GetLocalRotation(XRNode node) => Quaternion.identity;
    }

    public enum XRNode { LeftEye, RightEye, CenterEye, Head, LeftHand, RightHand, GameController, TrackingReference, HardwareTracker }
}
