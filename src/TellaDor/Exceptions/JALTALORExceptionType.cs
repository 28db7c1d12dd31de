namespace TellaDor.Exceptions
{
    /// <summary>
    /// Error groups of the failures raised while services and exercises start.
    /// </summary>
    public static class JALTALORExceptionType
    {
        public const int INITIALIZATION_FAILURE = 10;
        public const int EXERCISE_INIT_ERROR = 11;
    }
}
