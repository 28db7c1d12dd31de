namespace TellaDor.Configuration
{
    /// <summary>
    /// The simulator's settings: key/value settings, the exercise parameter database, the product's
    /// exercise templates and the setting assets.
    /// </summary>
    public interface IConfiguration
    {
        bool TryGetValue<T>(string key, out T value);
        string GetValue(string key);
        bool IsOtherSimulatorInstanceRunning { get; }
        T GetSetting<T>();
        ParamDB OriginalSimParametersDB { get; }
        ResultsParamDB ResultsParametersDB { get; }
        System.Collections.Generic.Dictionary<string, ExerciseTemplate> ExerciseTemplatesDB { get; }
        System.Collections.Generic.List<string> ProductExercises { get; }
        System.Collections.Generic.List<string> ProductWeathers { get; }
    }
}
