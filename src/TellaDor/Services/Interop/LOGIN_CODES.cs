namespace TellaDor.Services.Interop
{
    /// <summary>
    /// Outcome codes of a launcher login or logout.
    /// </summary>
    public enum LOGIN_CODES
    {
    }
}
