namespace TellaDor.Services
{
    /// <summary>
    /// The fatigue level the driver's view simulates.
    /// </summary>
    public enum TirednessLevel
    {
        NONE,
        MEDIUM,
        HIGH,
    }
}
