namespace TellaDor.Configuration
{
    /// <summary>
    /// Hands out the setting assets.
    /// </summary>
    public interface IConfigurationSettings
    {
        T GetSetting<T>();
    }
}
