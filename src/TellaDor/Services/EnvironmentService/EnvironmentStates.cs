/*
 * Holds the current environment state together with the enabled modifiers.
 * EnvironmentConfigurationParams stores daytime, weather, intensity, wind, degrees, hour and a
 * per-modifier on/off map, and passes each intensity through EnvironmentIntensity.CheckIntensity
 * with the weather of that moment. EnvironmentConfiguration wraps one params object and forwards
 * each Current property to it. It adds a dictionary of enabled modifier objects and list views
 * built from that dictionary and from the on/off map. Both the copy constructor and
 * ApplyOverrideConfiguration assign weather before intensity, so the check sees the new weather.
 */
using System.Collections.Generic;
using System.Linq;

namespace TellaDor.Services.EnvironmentService
{
    public class EnvironmentConfigurationParams
    {
        /// <summary>
        /// Backing field, so the CurrentIntensity setter can run the check before storing.
        /// </summary>
        EnvironmentParams.TIntensity currentIntensity;
        public EnvironmentParams.TDaytime CurrentDaytime { get; set; }
        public EnvironmentParams.TWeather CurrentWeather { get; set; }
        public EnvironmentParams.TIntensity CurrentIntensity
        {
            get { return currentIntensity; }
            // The check uses CurrentWeather as it stands now, so assigning intensity before
            // weather checks it against the previous weather.
            set { currentIntensity = EnvironmentIntensity.CheckIntensity(this.CurrentWeather, value); }
        }

        public EnvironmentParams.TDirection CurrentDirectionWind { get; set; }
        public EnvironmentParams.TIntensity CurrentIntensityWind { get; internal set; }
        public int CurrentDegrees { get; set; }
        public float CurrentDaytimeHour { get; set; }
        /// <summary>
        /// One flag per modifier; CurrentModifierEvents lists only the keys whose flag is true.
        /// </summary>
        public Dictionary<EnvironmentParams.TModifier, bool> CurrentModifierEventsState { get; set; }

        public EnvironmentConfigurationParams()
        {
            CurrentModifierEventsState = new Dictionary<EnvironmentParams.TModifier, bool>();
        }

        /// <summary>
        /// Assigns weather before intensity so the check sees the new weather. CurrentDegrees and
        /// CurrentDaytimeHour are not parameters and stay 0. The dictionary is stored by reference,
        /// so this object and its source share one map.
        /// </summary>
        public EnvironmentConfigurationParams(EnvironmentParams.TDaytime currentDaytime, EnvironmentParams.TWeather currentWeather, EnvironmentParams.TIntensity currentIntensity, EnvironmentParams.TIntensity currentIntensityWind, EnvironmentParams.TDirection currentDirectionWind, Dictionary<EnvironmentParams.TModifier, bool> currentModifierEventsState)
        {
            this.CurrentDaytime = currentDaytime;
            this.CurrentWeather = currentWeather;
            this.CurrentIntensity = currentIntensity;
            this.CurrentIntensityWind = currentIntensityWind;
            this.CurrentDirectionWind = currentDirectionWind;
            this.CurrentModifierEventsState = currentModifierEventsState;
        }
    }

    public class EnvironmentConfiguration : IEnvironmentConfiguration
    {
        /// <summary>
        /// Enabled modifier objects keyed by kind; GetTypesEnabled and GetModifiersEnabled copy its
        /// keys and values.
        /// </summary>
        public Dictionary<EnvironmentParams.TModifiers, IModifierEnvironment> ModifiersEnabledDictionary { get; internal set; } = new Dictionary<EnvironmentParams.TModifiers, IModifierEnvironment>();

        /// <summary>
        /// Buffer reused by every read of CurrentModifierEvents.
        /// </summary>
        List<EnvironmentParams.TModifier> modifiersList = new List<EnvironmentParams.TModifier>();
        public EnvironmentParams.TDaytime CurrentDaytime { get => EnvironmentConfigurationParams.CurrentDaytime; set => EnvironmentConfigurationParams.CurrentDaytime = value; }
        public EnvironmentParams.TWeather CurrentWeather { get => EnvironmentConfigurationParams.CurrentWeather; set => EnvironmentConfigurationParams.CurrentWeather = value; }
        public EnvironmentParams.TIntensity CurrentIntensity { get => EnvironmentConfigurationParams.CurrentIntensity; set => EnvironmentConfigurationParams.CurrentIntensity = value; }

        public EnvironmentParams.TIntensity CurrentIntensityWind
        {
            get => EnvironmentConfigurationParams.CurrentIntensityWind;
            set => EnvironmentConfigurationParams.CurrentIntensityWind = value;
        }
        public EnvironmentParams.TDirection CurrentDirectionWind { get => EnvironmentConfigurationParams.CurrentDirectionWind; set => EnvironmentConfigurationParams.CurrentDirectionWind = value; }
        public int CurrentDegrees { get => EnvironmentConfigurationParams.CurrentDegrees; set => EnvironmentConfigurationParams.CurrentDegrees = value; }
        public float CurrentDaytimeHour { get => EnvironmentConfigurationParams.CurrentDaytimeHour; set => EnvironmentConfigurationParams.CurrentDaytimeHour = value; }
        public Dictionary<EnvironmentParams.TModifier, bool> CurrentModifierEventsState { get => EnvironmentConfigurationParams.CurrentModifierEventsState; set => EnvironmentConfigurationParams.CurrentModifierEventsState = value; }

        public List<EnvironmentParams.TModifier> CurrentModifierEvents
        {
            get
            {
                // The same list instance is cleared and refilled on each read, so a caller holding
                // an earlier result sees it replaced. Example: the map {FOG: true, OIL: false}
                // yields [FOG].
                modifiersList.Clear();

                foreach (var modifierState in CurrentModifierEventsState)
                    if (modifierState.Value)
                        modifiersList.Add(modifierState.Key);

                return modifiersList;
            }
        }
        /// <summary>
        /// Builds a new list on every read, so changing the result does not touch the dictionary.
        /// </summary>
        public List<IModifierEnvironment> ModifiersApplied => GetModifiersEnabled();

        /// <summary>
        /// Set only in the constructors; every Current property reads and writes this object.
        /// </summary>
        public EnvironmentConfigurationParams EnvironmentConfigurationParams { get; }

        public void ApplyValues()
        {
        }

        public void IsEnabled()
        {
        }

        public List<EnvironmentParams.TModifiers> GetTypesEnabled()
        {
            return ModifiersEnabledDictionary.Keys.ToList();
        }

        public List<IModifierEnvironment> GetModifiersEnabled()
        {
            return ModifiersEnabledDictionary.Values.ToList();
        }

        ~EnvironmentConfiguration()
        {
            ModifiersApplied.Clear();
            ModifiersEnabledDictionary.Clear();
            ModifiersEnabledDictionary = null;
        }

        public EnvironmentConfiguration()
        {
            EnvironmentConfigurationParams = new EnvironmentConfigurationParams();
        }

        /// <summary>
        /// Copies values through the params constructor. The state map is the source's own
        /// instance, and ModifiersEnabledDictionary starts empty instead of being copied.
        /// </summary>
        public EnvironmentConfiguration(IEnvironmentConfiguration currentEnvironmentConfig)
        {
            EnvironmentConfigurationParams = new EnvironmentConfigurationParams(currentEnvironmentConfig.CurrentDaytime,
                currentEnvironmentConfig.CurrentWeather,
                currentEnvironmentConfig.CurrentIntensity,
                currentEnvironmentConfig.CurrentIntensityWind,
                currentEnvironmentConfig.CurrentDirectionWind,
                currentEnvironmentConfig.CurrentModifierEventsState);
        }

        /// <summary>
        /// Copies every field, including degrees and hour, which the copy constructor skips.
        /// Weather is set before intensity so the check uses the override's weather, and the state
        /// map is shared with the override object.
        /// </summary>
        public void ApplyOverrideConfiguration(EnvironmentConfigurationParams environmentConfigurationOverride)
        {
            CurrentDaytime = environmentConfigurationOverride.CurrentDaytime;
            CurrentWeather = environmentConfigurationOverride.CurrentWeather;
            CurrentIntensity = environmentConfigurationOverride.CurrentIntensity;
            CurrentIntensityWind = environmentConfigurationOverride.CurrentIntensityWind;
            CurrentDirectionWind = environmentConfigurationOverride.CurrentDirectionWind;
            CurrentDegrees = environmentConfigurationOverride.CurrentDegrees;
            CurrentDaytimeHour = environmentConfigurationOverride.CurrentDaytimeHour;
            CurrentModifierEventsState = environmentConfigurationOverride.CurrentModifierEventsState;
        }
    }
}
