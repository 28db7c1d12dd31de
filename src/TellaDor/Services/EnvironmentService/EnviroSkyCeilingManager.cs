/*
 * Tracks the active weather preset that has lightning storms and switches its lightning off while
 * a ceiling is reported. CheckCeiling is called when weather changes and OnCeilingChanged when the
 * ceiling state changes; the last reported state is carried over to each new preset.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class EnviroSkyCeilingManager
    {
        private EnviroWeatherPreset _lastPreset = null;
        private bool _isLightningStorm = true;
        private const bool RestoreLighting = true;

        public void CheckCeiling(EnviroWeatherPreset preset)
        {
            // A preset is tracked only if its lightning flag was true, so setting it back to true
            // here undoes any ceiling suppression before another preset is handled.
            if (_lastPreset)
                _lastPreset.isLightningStorm = true;

            if (preset.isLightningStorm)
            {
                _lastPreset = preset;
                _lastPreset.isLightningStorm = _isLightningStorm;
            }
            else
            {
                _lastPreset = null;
            }
        }

        public void OnCeilingChanged(bool hasCeiling)
        {
            // A ceiling of true gives false, which is written onto the tracked preset at once and
            // onto any lightning preset tracked later.
            _isLightningStorm = !hasCeiling;
            if (_lastPreset)
                _lastPreset.isLightningStorm = _isLightningStorm;
        }
    }
}
