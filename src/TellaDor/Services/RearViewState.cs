namespace TellaDor.Services
{
    /// <summary>
    /// State of a side's mirrors as the mirror shader reads it from _State.
    /// </summary>
    public enum RearViewState
    {
        AVAILABLE,
        NOT_AVAILABLE
    }
}
