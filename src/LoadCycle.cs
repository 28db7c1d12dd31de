/// <summary>
/// One load cycle of the scenery's dumpers: how long it took, the most cargo and cargo ratio
/// carried, what was unloaded into a dumper and what was lost on the way.
/// </summary>
public class LoadCycle
{
    public float TimeInSeconds;
    public float MaxPayload;
    public float MaxCargoRatio;
    public float CargoUnloaded;
    public float LostCargo;
}
