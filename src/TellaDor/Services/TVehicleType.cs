namespace TellaDor.Services
{
    /// <summary>
    /// Kinds of traffic vehicle whose spawn the traffic service reports.
    /// </summary>
    public enum TVehicleType
    {
        car,
        emergency
    }
}
