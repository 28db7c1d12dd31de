using UnityEngine;

/// <summary>
/// The scene's VR part, built in code: the Leap interaction installer with its manager prefab,
/// a fingertip ray drawn by a line renderer.
/// </summary>
public static class StartVR
{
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
