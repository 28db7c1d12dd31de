/// <summary>
/// A vehicle's cargo manager as the unload infractions see it.
/// </summary>
public interface DeformableTerrainsCargoManager
{
    bool IsUnloading { get; }
    bool IsInRightZone();
    bool IsUnloadingAtSafeHeight();
}
