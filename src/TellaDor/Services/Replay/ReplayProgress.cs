namespace TellaDor.Services.Replay
{
    /// <summary>
    /// The replay's position after a seek, normalized 0..1.
    /// </summary>
    public delegate void ReplayProgress(float normalizedPosition);
}
