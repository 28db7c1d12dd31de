/// <summary>
/// Kind of zone that receives unloaded cargo.
/// </summary>
public enum UnloadZone
{
    none,
    Sand,
    Rocks,
    SandDumper,
    RockDumper,
    Crusher
}
