using System;
using System.Globalization;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Writes the trip computer's readings into its texts: distances and speeds with one decimal,
    /// the travel time as hours and minutes, dashes where a reading is not available yet, and a
    /// blank text when the display is off.
    /// </summary>
    public class DriverDisplay
    {
        public void SetKilometersTextValue(Text text, float value)
        {
            text.text = value.ToString("0.0", CultureInfo.InvariantCulture);
        }

        public void SetTimeTextValue(Text text, float seconds)
        {
            text.text = TimeSpan.FromSeconds(seconds).ToString(@"hh\:mm");
        }

        public void SetFuelTextValue(Text text, float value)
        {
            text.text = value.ToString("0.0", CultureInfo.InvariantCulture);
        }

        public void SetNoCheckFuelText(Text text)
        {
            text.text = "--.-";
        }

        public void SetEmptyAutonomyText(Text text)
        {
            text.text = "---";
        }

        public void ShutOffDisplay(Text text)
        {
            text.text = string.Empty;
        }
    }
}
