/*
 * Holds the fixed rule tables for the environment. They record which intensities each weather
 * accepts, how weather maps to modifier kinds, which kinds exclude each other, which kinds need
 * another kind to be absent, and how string ids map to kinds. EnvironmentConditions exposes these
 * tables and three lookups. Its allowed lists of daytimes, weathers and modifiers are per
 * instance, and EnvironmentConditionsBridge narrows them in place from an EnvironmentSetting, so
 * every holder of that same instance sees the reduced lists. Validate checks NotValidModifier
 * against the kinds currently enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Controller to set environment behaviour  
    /// </summary>
    public class EnvironmentConditions
    {
        /// <summary>
        /// Prefix for errors logged by GetModifiersEnvironmentType; it is joined to the message
        /// with no separator.
        /// </summary>
        private const string LogTag = "EnvironmentService";

        /// <summary>
        /// Static and shared by all instances: the intensities each weather accepts. SUNNY, CLOUDY
        /// and ICY list only NONE, while RAINY, HAIL and SNOW list LOW, MODERATE and HIGH.
        /// </summary>
        public static Dictionary<EnvironmentParams.TWeather, List<EnvironmentParams.TIntensity>> IntensityDefault { get; } = new Dictionary<EnvironmentParams.TWeather, List<EnvironmentParams.TIntensity>>()
        {
                { EnvironmentParams.TWeather.SUNNY, new List<EnvironmentParams.TIntensity>{EnvironmentParams.TIntensity.NONE} },
                { EnvironmentParams.TWeather.CLOUDY, new List<EnvironmentParams.TIntensity>{EnvironmentParams.TIntensity.NONE} },
                { EnvironmentParams.TWeather.RAINY, new List<EnvironmentParams.TIntensity>{ EnvironmentParams.TIntensity.LOW, EnvironmentParams.TIntensity.MODERATE, EnvironmentParams.TIntensity.HIGH} },
                { EnvironmentParams.TWeather.HAIL, new List<EnvironmentParams.TIntensity>{ EnvironmentParams.TIntensity.LOW, EnvironmentParams.TIntensity.MODERATE, EnvironmentParams.TIntensity.HIGH }},
                { EnvironmentParams.TWeather.SNOW, new List<EnvironmentParams.TIntensity>{ EnvironmentParams.TIntensity.LOW, EnvironmentParams.TIntensity.MODERATE, EnvironmentParams.TIntensity.HIGH} },
                { EnvironmentParams.TWeather.ICY, new List<EnvironmentParams.TIntensity>{EnvironmentParams.TIntensity.NONE} },
        };

        /// <summary>
        /// Static one-to-one map from each weather value to the modifier kind of the same name, so
        /// a weather can be looked up in the modifier-keyed tables.
        /// </summary>
        public static Dictionary<EnvironmentParams.TWeather, EnvironmentParams.TModifiers> TWeatherToTModifers { get; } = new Dictionary<EnvironmentParams.TWeather, EnvironmentParams.TModifiers>()
        {
                { EnvironmentParams.TWeather.SUNNY, EnvironmentParams.TModifiers.SUNNY },
                { EnvironmentParams.TWeather.CLOUDY, EnvironmentParams.TModifiers.CLOUDY },
                { EnvironmentParams.TWeather.RAINY,  EnvironmentParams.TModifiers.RAINY },
                { EnvironmentParams.TWeather.HAIL, EnvironmentParams.TModifiers.HAIL },
                { EnvironmentParams.TWeather.SNOW, EnvironmentParams.TModifiers.SNOW },
                { EnvironmentParams.TWeather.ICY, EnvironmentParams.TModifiers.ICY },
        };

        /// <summary>
        /// For each modifier kind, the kinds it cannot be combined with, read through
        /// GetIncompatibleModifiersType. The table is not symmetric: SUNNY lists FOG, but FOG, WIND
        /// and DAYTIME list nothing, so the result depends on which kind is looked up. The private
        /// setter lets the finalizer drop it.
        /// </summary>
        public Dictionary<EnvironmentParams.TModifiers, List<EnvironmentParams.TModifiers>> IncompatibleModifiers { get; private set; } = new Dictionary<EnvironmentParams.TModifiers, List<EnvironmentParams.TModifiers>>()
        {
        {
            EnvironmentParams.TModifiers.SUNNY,  new List<EnvironmentParams.TModifiers>
            {
                EnvironmentParams.TModifiers.CLOUDY,
                EnvironmentParams.TModifiers.RAINY,
                EnvironmentParams.TModifiers.ICY,
                EnvironmentParams.TModifiers.HAIL,
                EnvironmentParams.TModifiers.SNOW,
                EnvironmentParams.TModifiers.FOG,
            }
        },
        {
            EnvironmentParams.TModifiers.CLOUDY,  new List<EnvironmentParams.TModifiers>
            {
                EnvironmentParams.TModifiers.SUNNY,
                EnvironmentParams.TModifiers.RAINY,
                EnvironmentParams.TModifiers.ICY,
                EnvironmentParams.TModifiers.HAIL,
                EnvironmentParams.TModifiers.SNOW,
            }
        },
        {
            EnvironmentParams.TModifiers.RAINY,  new List<EnvironmentParams.TModifiers>
            {
                EnvironmentParams.TModifiers.SUNNY,
                EnvironmentParams.TModifiers.ICY,
                EnvironmentParams.TModifiers.HAIL,
                EnvironmentParams.TModifiers.SNOW,
                EnvironmentParams.TModifiers.OIL,
            }
        },
        {
            EnvironmentParams.TModifiers.ICY,  new List<EnvironmentParams.TModifiers>
            {
                EnvironmentParams.TModifiers.SUNNY,
                EnvironmentParams.TModifiers.RAINY,
                EnvironmentParams.TModifiers.HAIL,
                EnvironmentParams.TModifiers.SNOW,
                EnvironmentParams.TModifiers.AQUAPLANING,
                EnvironmentParams.TModifiers.OIL,
                EnvironmentParams.TModifiers.DEGRADED_ASPHALT,
            }
        },
        {
            EnvironmentParams.TModifiers.HAIL, new List<EnvironmentParams.TModifiers>
            {
                EnvironmentParams.TModifiers.SUNNY,
                EnvironmentParams.TModifiers.RAINY,
                EnvironmentParams.TModifiers.ICY,
                EnvironmentParams.TModifiers.HAIL,
                EnvironmentParams.TModifiers.SNOW,
                EnvironmentParams.TModifiers.OIL,
                EnvironmentParams.TModifiers.DEGRADED_ASPHALT,
            }
        },
        {
            EnvironmentParams.TModifiers.SNOW,  new List<EnvironmentParams.TModifiers>
            {
                EnvironmentParams.TModifiers.SUNNY,
                EnvironmentParams.TModifiers.SNOW,
                EnvironmentParams.TModifiers.RAINY,
                EnvironmentParams.TModifiers.ICY,
                EnvironmentParams.TModifiers.HAIL,
                EnvironmentParams.TModifiers.OIL,
                EnvironmentParams.TModifiers.DEGRADED_ASPHALT,
            }
        },
        {
            EnvironmentParams.TModifiers.FOG,  new List<EnvironmentParams.TModifiers>
            {
            }
        },
        {
            EnvironmentParams.TModifiers.WIND,  new List<EnvironmentParams.TModifiers>
            {
            }
        },
        {
            EnvironmentParams.TModifiers.AQUAPLANING,  new List<EnvironmentParams.TModifiers>
            {
                EnvironmentParams.TModifiers.OIL,
            }
        },
        {
            EnvironmentParams.TModifiers.OIL,  new List<EnvironmentParams.TModifiers>
            {
                EnvironmentParams.TModifiers.AQUAPLANING,
                EnvironmentParams.TModifiers.DEGRADED_ASPHALT,
                EnvironmentParams.TModifiers.ICY_ADHERENCE,
            }
        },
        {
            EnvironmentParams.TModifiers.DEGRADED_ASPHALT,  new List<EnvironmentParams.TModifiers>
            {
                EnvironmentParams.TModifiers.OIL,
                EnvironmentParams.TModifiers.ICY_ADHERENCE,
            }
        },
        {
            EnvironmentParams.TModifiers.DAYTIME,  new List<EnvironmentParams.TModifiers>
            {
            }
        },
        {
            EnvironmentParams.TModifiers.ICY_ADHERENCE,  new List<EnvironmentParams.TModifiers>
            {
                EnvironmentParams.TModifiers.AQUAPLANING,
                EnvironmentParams.TModifiers.OIL,
                EnvironmentParams.TModifiers.DEGRADED_ASPHALT,
            }
        }
        };

        /// <summary>
        /// Kinds that make a modifier invalid while they are enabled, read by Validate. Only five
        /// modifiers have entries, each listing one weather: FOG requires SUNNY to be absent, and
        /// AQUAPLANING, DEGRADED_ASPHALT, ICY_ADHERENCE and OIL require ICY to be absent.
        /// </summary>
        public Dictionary<EnvironmentParams.TModifiers, List<EnvironmentParams.TModifiers>> NotValidModifier { get; } = new Dictionary<EnvironmentParams.TModifiers, List<EnvironmentParams.TModifiers>>()
        {
            {
                EnvironmentParams.TModifiers.FOG,  new List<EnvironmentParams.TModifiers>
                {
                    EnvironmentParams.TModifiers.SUNNY,
                }
            },
            {
                EnvironmentParams.TModifiers.AQUAPLANING,  new List<EnvironmentParams.TModifiers>
                {
                    EnvironmentParams.TModifiers.ICY,
                }

            },
            {
                EnvironmentParams.TModifiers.DEGRADED_ASPHALT,  new List<EnvironmentParams.TModifiers>
                {
                    EnvironmentParams.TModifiers.ICY,
                }
            },
            {
                EnvironmentParams.TModifiers.ICY_ADHERENCE,  new List<EnvironmentParams.TModifiers>
                {
                    EnvironmentParams.TModifiers.ICY,
                }
            },
            {
                EnvironmentParams.TModifiers.OIL,  new List<EnvironmentParams.TModifiers>
                {
                    EnvironmentParams.TModifiers.ICY,
                }
            }
        };

        /// <summary>
        /// Maps the five modifier kinds that have a TModifier counterpart; weather kinds, WIND and
        /// DAYTIME have no entry, so looking them up with the indexer throws KeyNotFoundException.
        /// </summary>
        public Dictionary<EnvironmentParams.TModifiers, EnvironmentParams.TModifier> TModifiersToTModifer { get; } = new Dictionary<EnvironmentParams.TModifiers, EnvironmentParams.TModifier>()
        {
            { EnvironmentParams.TModifiers.FOG, EnvironmentParams.TModifier.FOG},
            { EnvironmentParams.TModifiers.AQUAPLANING, EnvironmentParams.TModifier.AQUAPLANING},
            { EnvironmentParams.TModifiers.DEGRADED_ASPHALT, EnvironmentParams.TModifier.DEGRADEDASPHALT},
            { EnvironmentParams.TModifiers.ICY_ADHERENCE, EnvironmentParams.TModifier.ICYADHERENCE},
            { EnvironmentParams.TModifiers.OIL, EnvironmentParams.TModifier.OIL}
        };

        /// <summary>
        /// Converts string ids to modifier kinds. DAY, DUSK, DAWN and NIGHT all collapse to
        /// DAYTIME, and the road ids are written without underscores, as in DEGRADEDASPHALT. Keys
        /// use the default string comparer, so lookups are case-sensitive.
        /// </summary>
        public Dictionary<string, EnvironmentParams.TModifiers> IdToModifiersType { get; private set; } = new Dictionary<string, EnvironmentParams.TModifiers>()
        {
            {"SUNNY", EnvironmentParams.TModifiers.SUNNY},
            {"CLOUDY", EnvironmentParams.TModifiers.CLOUDY},
            {"RAINY", EnvironmentParams.TModifiers.RAINY},
            {"SNOW", EnvironmentParams.TModifiers.SNOW},
            {"ICY", EnvironmentParams.TModifiers.ICY},
            {"HAIL", EnvironmentParams.TModifiers.HAIL},
            {"FOG", EnvironmentParams.TModifiers.FOG},
            {"WIND", EnvironmentParams.TModifiers.WIND},
            {"AQUAPLANING", EnvironmentParams.TModifiers.AQUAPLANING},
            {"OIL", EnvironmentParams.TModifiers.OIL},
            {"DEGRADEDASPHALT", EnvironmentParams.TModifiers.DEGRADED_ASPHALT},
            {"DAY", EnvironmentParams.TModifiers.DAYTIME},
            {"DUSK", EnvironmentParams.TModifiers.DAYTIME},
            {"DAWN", EnvironmentParams.TModifiers.DAYTIME},
            {"NIGHT", EnvironmentParams.TModifiers.DAYTIME},
            {"ICYADHERENCE", EnvironmentParams.TModifiers.ICY_ADHERENCE}
        };

        /// <summary>
        /// Permitted times of day, starting with all four values and only ever reduced by
        /// EnvironmentConditionsBridge.
        /// </summary>
        public List<EnvironmentParams.TDaytime> DaytimeAllowed { get; } = new List<EnvironmentParams.TDaytime>()
        {
            EnvironmentParams.TDaytime.DAY,
            EnvironmentParams.TDaytime.DUSK,
            EnvironmentParams.TDaytime.NIGHT,
            EnvironmentParams.TDaytime.DAWN
        };

        /// <summary>
        /// Permitted weathers, starting with all six and reduced the same way.
        /// </summary>
        public List<EnvironmentParams.TWeather> WeatherAllowed { get; } = new List<EnvironmentParams.TWeather>()
        {
            EnvironmentParams.TWeather.SUNNY,
            EnvironmentParams.TWeather.CLOUDY,
            EnvironmentParams.TWeather.RAINY,
            EnvironmentParams.TWeather.ICY,
            EnvironmentParams.TWeather.HAIL,
            EnvironmentParams.TWeather.SNOW
        };

        /// <summary>
        /// Permitted modifiers, starting with the same five values that TModifiersToTModifer
        /// produces.
        /// </summary>
        public List<EnvironmentParams.TModifier> ModifierAllowed { get; } = new List<EnvironmentParams.TModifier>()
        {
            EnvironmentParams.TModifier.AQUAPLANING,
            EnvironmentParams.TModifier.DEGRADEDASPHALT,
            EnvironmentParams.TModifier.FOG,
            EnvironmentParams.TModifier.OIL,
            EnvironmentParams.TModifier.ICYADHERENCE
        };

        public List<EnvironmentParams.TWeather> ModifiersNotAllowedCeiling { get; } = new List<EnvironmentParams.TWeather>()
        {
            EnvironmentParams.TWeather.RAINY,
            EnvironmentParams.TWeather.HAIL,
            EnvironmentParams.TWeather.SNOW
        };

        public List<EnvironmentParams.TWeather> WeathersNotAllowedDeformableSurface { get; } = new List<EnvironmentParams.TWeather>()
        {
            EnvironmentParams.TWeather.ICY
        };

        /// <summary>
        /// Lists the four road modifiers; FOG is the one value of ModifierAllowed left out.
        /// </summary>
        public List<EnvironmentParams.TModifier> ModifiersNotAllowedDeformableSurface { get; } = new List<EnvironmentParams.TModifier>()
        {
            EnvironmentParams.TModifier.AQUAPLANING,
            EnvironmentParams.TModifier.DEGRADEDASPHALT,
            EnvironmentParams.TModifier.OIL,
            EnvironmentParams.TModifier.ICYADHERENCE
        };

        /// <summary>
        /// Returns the kind for a known id. An unknown or differently cased id, such as "Fog", logs
        /// an error and yields NONE instead of throwing; a null id throws from ContainsKey.
        /// </summary>
        public EnvironmentParams.TModifiers GetModifiersEnvironmentType(string id)
        {
            if (IdToModifiersType.ContainsKey(id))
                return IdToModifiersType[id];
            else
            {
                Debug.LogError(LogTag + "No existe el modificador con la siguiente clave " + id);
                return EnvironmentParams.TModifiers.NONE;
            }
        }

        /// <summary>
        /// Indexes directly, so a kind without an entry, such as NONE, throws KeyNotFoundException.
        /// The list returned is the table's own instance, so changing it alters later lookups.
        /// </summary>
        public List<EnvironmentParams.TModifiers> GetIncompatibleModifiersType(EnvironmentParams.TModifiers id)
        {
            return IncompatibleModifiers[id];

        }

        /// <summary>
        /// Returns false only when one of the kinds listed for modifierType is a key of
        /// modifiersEnabled; a kind without an entry, or a null dictionary, passes. Example: FOG
        /// while SUNNY is enabled gives false, and OIL while only RAINY is enabled gives true.
        /// </summary>
        public bool Validate(EnvironmentParams.TModifiers modifierType, Dictionary<EnvironmentParams.TModifiers, IModifierEnvironment> modifiersEnabled)
        {
            if (!NotValidModifier.ContainsKey(modifierType))
                return true;

            List<EnvironmentParams.TModifiers> _notValidModifier = NotValidModifier[modifierType];

            if (ObjectUtil.IsNull(_notValidModifier))
                return true;

            if (ObjectUtil.IsNull(modifiersEnabled))
                return true;

            for (var i = 0; i < _notValidModifier.Count; i++)
            {
                if (modifiersEnabled.ContainsKey(_notValidModifier[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Runs at garbage collection and empties and drops the two tables that have private
        /// setters.
        /// </summary>
        ~EnvironmentConditions()
        {
            if (IdToModifiersType != null)
            {
                IdToModifiersType.Clear();
                IdToModifiersType = null;
            }

            if (IncompatibleModifiers != null)
            {
                IncompatibleModifiers.Clear();
                IncompatibleModifiers = null;
            }
        }
    }

    /// <summary>
    /// Applies the allowed flags of an EnvironmentSetting to an EnvironmentConditions instance.
    /// </summary>
    public class EnvironmentConditionsBridge
    {
        private EnvironmentConditions _conditions;

        /// <summary>
        /// Stores the conditions first because ApplyAllowedConditions reads _conditions; the
        /// conditions object is changed in place, not copied.
        /// </summary>
        public void Initialize(EnvironmentSetting envSetting, EnvironmentConditions conditions)
        {
            this._conditions = conditions;
            ApplyAllowedConditions(envSetting);
        }

        /// <summary>
        /// Each setting pairs a list of values with a list of flags at the same index, so
        /// DaytimeAllowed[i] counts as allowed when IsDaytimeAllowed[i] is true. Values are only
        /// removed, never added back, so repeated calls leave the intersection of all settings.
        /// Values that are already absent are skipped. Example: daytimes DAY and NIGHT with flags
        /// true and false remove NIGHT and leave DAY, DUSK and DAWN.
        /// </summary>
        private void ApplyAllowedConditions(EnvironmentSetting envSetting)
        {
            for (int i = 0; i < envSetting.DaytimeAllowed.Count; i++)
            {
                if (_conditions.DaytimeAllowed.Contains(envSetting.DaytimeAllowed[i]))
                    if (!envSetting.IsDaytimeAllowed[i])
                        _conditions.DaytimeAllowed.Remove(envSetting.DaytimeAllowed[i]);
            }

            for (int i = 0; i < envSetting.WeatherAllowed.Count; i++)
            {
                if (_conditions.WeatherAllowed.Contains(envSetting.WeatherAllowed[i]))
                    if (!envSetting.IsWeatherAllowed[i])
                        _conditions.WeatherAllowed.Remove(envSetting.WeatherAllowed[i]);
            }

            for (int i = 0; i < envSetting.ModifierAllowed.Count; i++)
            {
                if (_conditions.ModifierAllowed.Contains(envSetting.ModifierAllowed[i]))
                    if (!envSetting.IsModifierAllowed[i])
                        _conditions.ModifierAllowed.Remove(envSetting.ModifierAllowed[i]);
            }
        }
    }
}
