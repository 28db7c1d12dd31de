/*
 * Overrides the active Enviro weather preset's wind strength and rotates Enviro's wind zone, using
 * the wind preset's set for the requested intensity and direction. It keeps the preset's original
 * strength, restoring it when the weather changes or on Revert. It also keeps the wind zone's
 * rotation from before the first Apply so Revert can put it back. On a zone-weather change it
 * restores the old preset and reapplies the stored configuration to the new one. UpIntensity and
 * DownIntensity step the wind intensity without applying it.
 */
using AwesomeTechnologies.VegetationStudio;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class WindManager : ModifiersManager
    {
        private EnviroWeatherPreset _currentWeatherType;
        private float _currentWindValue;

        private WindModifier _modifierEnvironmentDefault;

        /// <summary>
        /// Nullable so the rotation is captured only on the first Apply after construction or
        /// Revert; later Applies do not overwrite the original.
        /// </summary>
        private Quaternion? _windRotationBeforeApply;

        public WindManager()
        {
            _modifierManagerType = EnvironmentParams.TModifiers.WIND;
        }

        public override void Initialize(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            EnviroSkyMgr.instance.OnZoneWeatherChanged += OnZoneWeatherChanged;
            // Runs the handler once for the current preset. The Initialize argument is not stored,
            // so no override is applied here unless Apply already ran.
            OnZoneWeatherChanged(EnviroSkyMgr.instance.Weather.currentActiveWeatherPreset, EnviroSkyMgr.instance.Weather.currentActiveZone);
        }

        private void OnZoneWeatherChanged(EnviroWeatherPreset weatherType, EnviroZone zone)
        {
            // Restores the outgoing preset's original strength before replacing it, so the
            // override does not stay on a preset that is no longer active.
            ResetValues();

            if (weatherType == null) return;

            _currentWeatherType = weatherType;
            _currentWindValue = _currentWeatherType.WindStrenght;

            // Reapplies the stored configuration to the new preset; after Revert the configuration
            // is null, so nothing is reapplied.
            if (ObjectUtil.IsNotNull(_environmentConfigurationOverride)) Apply(_environmentConfigurationOverride);
        }

        private void ResetValues()
        {
            // Writes back the strength captured when this preset became current.
            if (_currentWeatherType != null) _currentWeatherType.WindStrenght = _currentWindValue;
        }

        public override void SetPresetDefault(IModifierEnvironment modifier)
        {
            _modifierEnvironmentDefault = modifier as WindModifier;
        }

        public override void Apply(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            _environmentConfigurationOverride = environmentConfigurationOverride;

            // The configuration is stored before this check, so a later weather change can still
            // apply it.
            if (ObjectUtil.IsNull(_currentWeatherType)) return;

            // CurrentIntensityWind indexes SetsModifier and CurrentDirectionWind indexes that
            // set's DirectionWind, so both arrays need an entry for every enum value used.
            var sets = _modifierEnvironmentDefault.SetsModifier[(int)environmentConfigurationOverride.CurrentIntensityWind];
            _currentWeatherType.WindStrenght = ChooseIntensity(sets);
            var rotationWind = ChooseRotationWind(sets, (int)environmentConfigurationOverride.CurrentDirectionWind);
            if (!_windRotationBeforeApply.HasValue) _windRotationBeforeApply = EnviroSkyMgr.instance.Components.windZone.transform.rotation;
            // The stored vector is used as Euler angles in degrees.
            EnviroSkyMgr.instance.Components.windZone.transform.rotation = Quaternion.Euler(rotationWind.x, rotationWind.y, rotationWind.z);
        }

        private float ChooseIntensity(WindModifier.Sets set)
        {
            return set.IntensityWind;
        }

        private Vector3 ChooseRotationWind(WindModifier.Sets set, int currentDirectionWind)
        {
            return set.DirectionWind[currentDirectionWind];
        }

        public override void Revert()
        {
            // Clearing the configuration first stops OnZoneWeatherChanged from reapplying the wind
            // after Revert.
            _environmentConfigurationOverride = null;
            ResetValues();
            if (_windRotationBeforeApply.HasValue)
            {
                EnviroSkyMgr.instance.Components.windZone.transform.rotation = _windRotationBeforeApply.Value;
                _windRotationBeforeApply = null;
            }
        }

        /// <summary>
        /// The check assumes TIntensity values run from 0 to count-1. With N values, stepping from
        /// N-1 gives N, so intensity is reset to the current value and the method returns false.
        /// Any lower value returns the next one and true. The configuration itself is not changed.
        /// </summary>
        public override bool UpIntensity(EnvironmentConfigurationParams environmentConfigurationOverride, out EnvironmentParams.TIntensity intensity)
        {
            var arraySize = System.Enum.GetValues(typeof(EnvironmentParams.TIntensity)).Length;
            intensity = environmentConfigurationOverride.CurrentIntensityWind;
            intensity++;

            if ((int)intensity == arraySize)
            {
                intensity = environmentConfigurationOverride.CurrentIntensityWind;
                return false;
            }
            else return true;
        }

        /// <summary>
        /// NONE is the floor: from NONE the method returns false with intensity unchanged;
        /// otherwise it returns the previous value and true, without changing the configuration.
        /// </summary>
        public override bool DownIntensity(EnvironmentConfigurationParams environmentConfigurationOverride, out EnvironmentParams.TIntensity intensity)
        {
            intensity = environmentConfigurationOverride.CurrentIntensityWind;

            if (intensity == EnvironmentParams.TIntensity.NONE)
            {
                return false;
            }
            else
            {
                intensity--;
                return true;
            }
        }
    }

}
