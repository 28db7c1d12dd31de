namespace TellaDor.HUD
{
    /// <summary>
    /// The launcher's system check, as the login screens show it.
    /// </summary>
    public interface ISystemCheckResult
    {
        int ReturnCode { get; }
        string Message { get; }
        bool HasToInterrupt { get; }
    }
}
