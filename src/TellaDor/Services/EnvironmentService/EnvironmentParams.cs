/*
 * Holds the enumerations shared by the environment modifiers, plus the asset path they live under.
 * WindModifier sizes its lists from the number of values in TIntensity and TDirection, so adding
 * or removing members of those enums changes its list lengths.
 */
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class EnvironmentParams
    {
        public static readonly string Path = "Assets/CommonTools/Environment/EnvironmentModifiers/Resources";
        public enum TModifiers
        {
            SUNNY,
            CLOUDY,
            AQUAPLANING,
            DEGRADED_ASPHALT,
            FOG,
            HAIL,
            ICY,
            OIL,
            RAINY,
            SNOW,
            WIND,
            /// <summary>
            /// SUNNY through WIND take 0 to 10, so NONE is set apart at 100 and DAYTIME and
            /// ICY_ADHERENCE carry on at 11 and 12.
            /// </summary>
            NONE = 100,
            DAYTIME = 11,
            ICY_ADHERENCE = 12
        }
        public enum TIntensity
        {
            NONE,
            LOW,
            MODERATE,
            HIGH
        }
        public enum TDirection
        {
            NORTH,
            SOUTH,
            EAST,
            WEST
        }
        public enum TModifier
        {
            FOG,
            AQUAPLANING,
            OIL,
            DEGRADEDASPHALT,
            ICYADHERENCE
        }
        public enum TCirculationDirection
        {
            RIGHT,
            LEFT
        }

        public enum TWeather
        {
            SUNNY,
            CLOUDY,
            RAINY,
            ICY,
            HAIL,
            SNOW
        }
        public enum TDaytime
        {
            DAY,
            DUSK,
            NIGHT,
            DAWN
        }
        public enum TVegetation
        {
            EUROPEAN,
            JUNGLE,
            ARABIAN
        }
    }
}
