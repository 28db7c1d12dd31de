namespace TellaDor.Services
{
    /// <summary>
    /// The alcohol level the driver's view simulates.
    /// </summary>
    public enum BreathalyzerLevel
    {
        NONE,
        LOW,
        MEDIUM,
        HIGH,
    }
}
