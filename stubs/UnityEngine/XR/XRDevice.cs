// Stand-in for UnityEngine.XR.XRDevice (legacy XR): no headset is present; the tracking space type is kept (engine stand-in, not the engine's code).
namespace UnityEngine.XR
{
    public static class XRDevice
    {
        private static TrackingSpaceType trackingSpace = TrackingSpaceType.Stationary;
        public static bool isPresent => false;
        public static bool SetTrackingSpaceType(TrackingSpaceType trackingSpaceType) { trackingSpace = trackingSpaceType; return true; }
    }

    public enum TrackingSpaceType { Stationary, RoomScale }
}
