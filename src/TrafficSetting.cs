using TellaDor.Services.SceneryService;

/// <summary>
/// Traffic setting of a scenery.
/// </summary>
public class TrafficSetting : ScenerySetting
{
}
