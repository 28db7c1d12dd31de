using UnityEngine;

/// <summary>
/// The VR part, built in code: the VR service's tracked-device prefabs, the scene's VR service
/// installer, and the Leap interaction installer with its manager prefab, a fingertip ray drawn
/// by a line renderer.
/// </summary>
public static class StartVR
{
    /// <summary>
    /// The root that the VR service keeps the tracked devices under, and the tracked devices with
    /// the VR runtime's render component.
    /// </summary>
    public static void RegisterAssets()
    {
        var root = new GameObject("TrackedDevicesRoot");
        EngineHost.MakeAsset(root);
        Resources.Register("TrackedDevicesRoot", root);
        var devices = new GameObject("TrackedDevices");
        devices.AddComponent<SteamVR_Render>();
        EngineHost.MakeAsset(devices);
        Resources.Register("TrackedDevices", devices);
    }

    public static SceneVRInstaller AddSceneVRInstaller(GameObject scene)
    {
        return scene.AddComponent<SceneVRInstaller>();
    }

    public static LeapInteractionSystemInstaller AddLeapInstaller(GameObject scene)
    {
        var installer = scene.AddComponent<LeapInteractionSystemInstaller>();
        var manager = new GameObject("LeapInteractManager");
        var line = manager.AddComponent<LineRenderer>();
        var interaction = manager.AddComponent<VRUILeapInteractionManager>();
        StartScene.Serialize(interaction, "lr", line);
        EngineHost.MakeAsset(manager);
        installer.leapInteractManager = manager;
        return installer;
    }
}
