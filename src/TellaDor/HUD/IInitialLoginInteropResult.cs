namespace TellaDor.HUD
{
    /// <summary>
    /// The launcher's answer to the first login, as the login screens show it.
    /// </summary>
    public interface IInitialLoginInteropResult
    {
        int ReturnCode { get; }
        string Message { get; }
        bool HasToInterrupt { get; }
    }
}
