// Stand-in for the SteamVR plugin's SteamVR_Render: the renderer's instance keeps the tracking space set on it.
public class SteamVR_Render
{
    public static SteamVR_Render instance { get; } = new SteamVR_Render();

    public Valve.VR.ETrackingUniverseOrigin trackingSpace;
}
