using TellaDor.Services.SceneryService;

/// <summary>
/// Minimap setting of a scenery.
/// </summary>
public class MinimapSetting : ScenerySetting
{
}
