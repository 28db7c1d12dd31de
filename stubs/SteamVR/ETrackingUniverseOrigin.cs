// Stand-in for the OpenVR API's ETrackingUniverseOrigin: the tracking spaces.
namespace Valve.VR
{
    public enum ETrackingUniverseOrigin
    {
        TrackingUniverseSeated
    }
}
