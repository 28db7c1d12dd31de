namespace TellaDor.Services
{
    /// <summary>
    /// Error codes a service reports when it fails to initialize.
    /// </summary>
    public static class ServiceErrorCode
    {
        public const int INVALID_STATE_INIT_ON_VALID_STATE = 1;
        public const int InitializationFail = 2;
        public const int ServiceOnStartError = 3;
    }
}
