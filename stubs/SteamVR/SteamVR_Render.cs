// Stand-in for the SteamVR plugin's SteamVR_Render: the VR runtime's render component. The instance is the one in the scene (made on first use when there is none) and keeps the tracking space set on it.
public class SteamVR_Render : UnityEngine.MonoBehaviour
{
    public static SteamVR_Render instance => FindObjectOfType<SteamVR_Render>(true) ?? new UnityEngine.GameObject("[SteamVR]").AddComponent<SteamVR_Render>();

    public Valve.VR.ETrackingUniverseOrigin trackingSpace;
}
