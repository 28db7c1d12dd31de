namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The scene's environment: daytime, weather, modifiers and the rain and wind intensities.
    /// </summary>
    public interface IEnvironmentService : IService
    {
        void SetModifier(EnvironmentParams.TDaytime daytime);
        void SetModifier(EnvironmentParams.TWeather weather);
        void SetModifier(EnvironmentParams.TModifier modifierEnvironment);
        void SetIntensity(EnvironmentParams.TIntensity intensity);
        void SetWindIntensity(EnvironmentParams.TIntensity intensity);
        void NextDaytime();
        void NextWeather();
        void UpIntensity();
        void DownIntensity();
        void UpWindIntensity();
        void DownWindIntensity();
    }
}
