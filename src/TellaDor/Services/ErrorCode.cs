namespace TellaDor.Services
{
    /// <summary>
    /// Error codes within a service's failure group.
    /// </summary>
    public static class ErrorCode
    {
        public const int ServiceOnStartError = 1;
        public const int NullReferenceException = 2;
    }
}
