/// <summary>
/// One load cycle of the scenery's dumpers: how long it took, the most cargo carried and its
/// ratio to the payload, and what was unloaded and lost.
/// </summary>
public class LoadCycle
{
    public float TimeInSeconds;
    public float MaxPayload;
    public float MaxCargoRatio;
    public float CargoUnloaded;
    public float LostCargo;
}
