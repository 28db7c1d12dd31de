/*
 * Contract of the scene service that owns the environment. Callers change it through the
 * SetModifier overloads, the Next and Up/Down steps and the wind setters, and read the result from
 * EnvironmentConfig and Conditions. The On events pass each change to listeners, and
 * OnWindConfiguration gives wind intensity and direction together.
 */
namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The scene's environment: daytime, weather, modifiers and the rain and wind intensities.
    /// </summary>
    public interface IEnvironmentService : ISceneService
    {
        IEnvironmentConfiguration EnvironmentConfig { get; }
        EnvironmentConditions Conditions { get; }

        [System.Obsolete("Use OnEnvConfiguration instead")]
        event ModifierChange OnModifierEnabled;
        [System.Obsolete("Use OnEnvConfiguration instead")]
        event ModifierChange OnModifierDisabled;
        event ModifierValidate OnValidateFail;
        event EnvironmentConfig OnEnvConfiguration;
        event Daytime OnDaytime;
        event Weather OnWeather;
        event EnvModifier OnEnvModifier;
        event Intensity OnIntensity;
        event WindConfig OnWindConfiguration;

        void SetModifier(EnvironmentParams.TDaytime daytime);
        void SetModifier(EnvironmentParams.TWeather weather);
        void SetModifier(EnvironmentParams.TModifier modifierEnvironment);
        /// <summary>
        /// Takes the wanted on or off state explicitly, unlike the single-argument overload above.
        /// </summary>
        void SetModifier(EnvironmentParams.TModifier modifierEnvironment, bool toBeEnabled);
        void SetIntensity(EnvironmentParams.TIntensity intensity);
        void SetWindIntensity(EnvironmentParams.TIntensity intensity);
        void SetWindDirection(EnvironmentParams.TDirection direction);
        void NextDaytime();
        void NextWeather();
        void UpIntensity();
        void DownIntensity();
        void UpWindIntensity();
        void DownWindIntensity();
        bool IsLowVisibility();
        void SetActiveBridgeManager(bool isOn);
    }
}
