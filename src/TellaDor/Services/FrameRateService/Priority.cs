namespace TellaDor.Services.FrameRateService
{
    /// <summary>
    /// Render priority of a camera when the frame rate drops, lowest first.
    /// </summary>
    public enum Priority
    {
        LOW,
        MID_LOW,
        MID_HIGH,
        HIGH
    }
}
