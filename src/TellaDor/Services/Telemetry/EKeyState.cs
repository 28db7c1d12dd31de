namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// The ignition key positions the IgnitionKey telemetry carries.
    /// </summary>
    public enum EKeyState
    {
        KEYOFF = -1,
        KEYON = 0,
        KEYSTART = 1
    }
}
