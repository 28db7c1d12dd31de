namespace TellaDor.Services
{
    /// <summary>
    /// Error groups that services report through OnServiceFailed.
    /// </summary>
    public static class ServiceException
    {
        public static class Code
        {
            public const int OTHER = 99;
        }
    }
}
