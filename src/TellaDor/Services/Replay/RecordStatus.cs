namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Whether a recorder records: NotReady until what it samples is there.
    /// </summary>
    public enum RecordStatus
    {
        NotReady,
        Ready
    }
}
