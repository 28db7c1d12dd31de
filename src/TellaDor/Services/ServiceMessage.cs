namespace TellaDor.Services
{
    /// <summary>
    /// Error codes that services report through OnServiceFailed.
    /// </summary>
    public static class ServiceMessage
    {
        public const int SERVICE_ALREADY_RUNNING = 1;
    }
}
