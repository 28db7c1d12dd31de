namespace TellaDor.Services
{
    /// <summary>
    /// Error groups a service reports when it fails to initialize.
    /// </summary>
    public static class ServiceError
    {
        public const int INVALID_STATE = 1;
    }
}
