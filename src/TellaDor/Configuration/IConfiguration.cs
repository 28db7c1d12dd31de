namespace TellaDor.Configuration
{
    /// <summary>
    /// The simulator's settings: key/value settings, the exercise parameter database and the
    /// setting assets.
    /// </summary>
    public interface IConfiguration
    {
        bool TryGetValue<T>(string key, out T value);
        string GetValue(string key);
        bool IsOtherSimulatorInstanceRunning { get; }
        T GetSetting<T>();
        ParamDB OriginalSimParametersDB { get; }
    }
}
