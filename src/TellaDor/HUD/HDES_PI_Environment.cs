using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Instructor environment category: a toggle per time of day, per weather (each in its own row)
    /// and per intensity (in the intensity group).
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
