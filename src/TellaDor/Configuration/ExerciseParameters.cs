namespace TellaDor.Configuration
{
    /// <summary>
    /// The keys of the exercise parameters.
    /// </summary>
    public static class ExerciseParameters
    {
        public const string SCENARIO = "SCENARIO";
        public const string TRAFFIC_INTENSITY = "TRAFFIC_INTENSITY";
        public const string BREATHALYZER_LEVEL = "BREATHALYZER_LEVEL";
        public const string TIREDNESS_LEVEL = "TIREDNESS_LEVEL";
    }
}
