using UnityEngine;

/// <summary>
/// The scene's camera part, built in code: the screen layout asset that the configuration names.
/// </summary>
public static class StartCameras
{
    public const string ScreensConfigurationPath = "Settings/ScreensConfiguration";

    /// <summary>
    /// One screen on display 0, as a desktop station has it.
    /// </summary>
    public static void RegisterAssets()
    {
        var screens = ScriptableObject.CreateInstance<ScreensConfiguration>();
        screens.screens.Add(new ScreenConfiguration { displayIndex = 0, resolution = new Vector2(1920, 1080), screenPosition = ScreenConfiguration.ScreenPosition.Main });
        Resources.Register(ScreensConfigurationPath, screens);
    }
}
