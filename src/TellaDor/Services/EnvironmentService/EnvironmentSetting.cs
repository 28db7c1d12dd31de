/*
 * Defines a settings asset that holds one EnvironmentModifier slot per modifier type, plus lists
 * of allowed daytimes, weathers and modifiers, each with a parallel list of bool flags. The
 * constructor adds null slots and appends every enum value not yet listed, flagged true.
 * GetSetting and GetModifier look up a slot. EnviroSkyManager.Initialize uses GetModifier for
 * DAYTIME and casts the result to DaytimeModifier.
 */
using System;
using System.Collections.Generic;
using Assets.tellador.CommonTools.Utils;
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    [Serializable]
    [CreateAssetMenu(fileName = "EnvironmentSetting.asset", menuName = "ScenerySetting/Environment Setting",
        order = 2000)]
    public class EnvironmentSetting : ScenerySetting
    {
        [SerializeField]
        private SerializeDictionaryEnvSetting _setting = new SerializeDictionaryEnvSetting();
        /// <summary>
        /// DaytimeAllowed and IsDaytimeAllowed are parallel: flag i applies to entry i, and the
        /// constructor appends to both together; the weather and modifier pairs below work the same
        /// way.
        /// </summary>
        public List<EnvironmentParams.TDaytime> DaytimeAllowed = new List<EnvironmentParams.TDaytime>();
        [SerializeField]
        public List<bool> IsDaytimeAllowed = new List<bool>();
        public List<EnvironmentParams.TWeather> WeatherAllowed = new List<EnvironmentParams.TWeather>();
        [SerializeField]
        public List<bool> IsWeatherAllowed = new List<bool>();
        public List<EnvironmentParams.TModifier> ModifierAllowed = new List<EnvironmentParams.TModifier>();
        [SerializeField]
        public List<bool> IsModifierAllowed = new List<bool>();

        public EnvironmentSetting()
        {
            // Length - 1 skips the last name; e.g. with 4 names, only indices 0..2 get slots.
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TModifiers)).Length - 1; i++)
            {
                EnvironmentParams.TModifiers tModifiers = (EnvironmentParams.TModifiers)i;
                if (!Setting.ContainsKey(tModifiers))
                {
                    // Slots start as null; GetModifier returns false for a null slot.
                    Setting.Add(tModifiers, null);
                }
            }

            // Inicializo la serialización del daytime
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TDaytime)).Length; i++)
            {
                EnvironmentParams.TDaytime daytime = (EnvironmentParams.TDaytime)i;
                // Skipping values already listed avoids duplicates and keeps each value paired
                // with its flag.
                if (!DaytimeAllowed.Contains(daytime))
                {
                    DaytimeAllowed.Add(daytime);
                    IsDaytimeAllowed.Add(true);
                }
            }

            // Inicializo la serialización de weather
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TWeather)).Length; i++)
            {
                EnvironmentParams.TWeather tWeather = (EnvironmentParams.TWeather)i;
                if (!WeatherAllowed.Contains(tWeather))
                {
                    WeatherAllowed.Add(tWeather);
                    IsWeatherAllowed.Add(true);
                }
            }

            // Inicializo la serialización de modificadores
            for (int i = 0; i < Enum.GetNames(typeof(EnvironmentParams.TModifier)).Length; i++)
            {
                EnvironmentParams.TModifier modifier = (EnvironmentParams.TModifier)i;
                if (!ModifierAllowed.Contains(modifier))
                {
                    ModifierAllowed.Add(modifier);
                    IsModifierAllowed.Add(true);
                }
            }
        }

        /// <summary>
        /// As a plain auto-property it is not saved with the asset.
        /// </summary>
        public bool PresetsIsExpanded { get; set; }

        public SerializeDictionaryEnvSetting Setting => _setting;

        public bool GetSetting(EnvironmentParams.TModifiers modifierType, out EnvironmentModifier environmentModifier)
        {
            // Succeeds whenever the key exists, so a null slot from the constructor returns true
            // with a null modifier.
            if (Setting.ContainsKey(modifierType))
            {
                environmentModifier = Setting[modifierType];
                return true;
            }

            environmentModifier = null;
            Debug.LogError($"EnvironmentService No existe el preset para {modifierType}");
            return false;
        }

        /// <summary>
        /// Unlike GetSetting, this reads ModifierEnvironment from the entry, so an unassigned slot
        /// returns false.
        /// </summary>
        public bool GetModifier(EnvironmentParams.TModifiers modifierType,
            out IModifierEnvironment modifierEnvironment)
        {
            // The null check keeps a slot that was never assigned from being dereferenced.
            if (Setting.ContainsKey(modifierType) && Setting[modifierType] != null)
            {
                modifierEnvironment = Setting[modifierType].ModifierEnvironment;
                return true;
            }

            modifierEnvironment = null;
            Debug.LogError($"EnvironmentService No existe el preset para {modifierType}");
            return false;
        }

        /// <summary>
        /// Like PresetsIsExpanded, it is not saved with the asset.
        /// </summary>
        public bool AllowedIsExpanded { get; set; }
        

        [Serializable]
        public class SerializeDictionaryEnvSetting : SerializeDictionary<EnvironmentParams.TModifiers,
            EnvironmentModifier>
        {
        }
    }
}
