/*
 * Maps an environment modifier onto the ModifierType names used by network messages.
 * GetModifierType matches by member name, so the order of these members need not follow the
 * modifier's own kind list.
 */
using System;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Modifier kinds as the network messages name them.
    /// </summary>
    public static class EnvironmentUtils
    {
        public enum ModifierType
        {
            Invalid,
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
            DAYTIME,
            ICY_ADHERENCE
        }

        public static ModifierType GetModifierType(IModifierEnvironment modifier)
        {
            // A null modifier, or one whose kind has no member of the same name here, gives
            // Invalid.
            if (modifier == null || !Enum.TryParse(modifier.ModifierType.ToString(), out ModifierType type))
                return ModifierType.Invalid;
            return type;
        }
    }
}
