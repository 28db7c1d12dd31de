using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Instructor environment panel: time of day, weather and intensity toggles.
    /// </summary>
    public class HDES_PI_Environment : AbstractHComponentDescriptor
    {
        [System.Serializable]
        public class WeatherSelectable
        {
            public Selectable component;
        }

        public Selectable DawnButton;
        public Selectable DayButton;
        public Selectable SunsetButton;
        public Selectable NightButton;
        public WeatherSelectable SunnyButton;
        public WeatherSelectable CloudyButton;
        public WeatherSelectable RainyButton;
        public WeatherSelectable FrozenButton;
        public WeatherSelectable HailButton;
        public WeatherSelectable SnowButton;
        public Selectable LowIntensityButton;
        public Selectable ModerateIntensityButton;
        public Selectable HighIntensityButton;
    }
}
