namespace TellaDor.Services.Patterns
{
    /// <summary>
    /// Error groups that a scene service reports when its initialization fails.
    /// </summary>
    public static class ServiceFailed
    {
        public const int ServiceAlreadyInitialized = 19;
        public const int ExerciseConfigurationNull = 19;
    }
}
