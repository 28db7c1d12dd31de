namespace TellaDor.Services
{
    /// <summary>
    /// Error groups that the scene services report through OnServiceFailed.
    /// </summary>
    public static class ServiceExceptionManager
    {
        public static class ExceptionCode
        {
            public const int SRV_ALREADY_INITLIALIZED = 20;
            public const int SERVICE_SOFTLOCKED_MIN = 30;
        }
    }
}
