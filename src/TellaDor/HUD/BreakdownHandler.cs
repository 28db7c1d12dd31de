using System.Collections.Generic;
using UnityEngine.UI;
using VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
    /// <summary>
    /// The failure lamps of a panel, one per breakdown: a lamp is lit while its breakdown is on and
    /// the display is on (engine running, or key at 0), dark otherwise. Visibility goes through
    /// alpha, as in the gear display.
    /// </summary>
    public class BreakdownHandler
    {
        public class BreakdownSettings
        {
            public Image Image;
            public bool IsBrokenDown;

            public BreakdownSettings(Image image, bool isBrokenDown)
            {
                Image = image;
                IsBrokenDown = isBrokenDown;
            }
        }

        public Dictionary<Id, BreakdownSettings> Breakdowns { get; } = new Dictionary<Id, BreakdownSettings>();
        public bool IsEngineRunning { get; set; }
        public int KeyState { get; set; }

        public void SetBreakdownState(Id id, bool isBrokenDown)
        {
            if (!Breakdowns.TryGetValue(id, out var settings)) return;
            settings.IsBrokenDown = isBrokenDown;
            SetActive(settings.Image, isBrokenDown && (IsEngineRunning || KeyState == 0));
        }

        public void ShutoffBreakdowns()
        {
            foreach (var settings in Breakdowns.Values) SetActive(settings.Image, false);
        }

        private static void SetActive(Image image, bool set)
        {
            var color = image.color;
            color.a = set ? 1 : 0;
            image.color = color;
        }
    }
}
