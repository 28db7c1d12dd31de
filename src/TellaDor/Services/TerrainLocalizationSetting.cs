/*
 * An asset, creatable from the editor's Create menu under the path given in CreateAssetMenu, that
 * maps each scenery to its terrain textures through a serialized dictionary.
 */
using System;
using Assets.tellador.CommonTools.Utils;
using TellaDor.Services.SceneryService;
using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// A country's terrain textures, for each scenery.
    /// </summary>
    [Serializable]
    [CreateAssetMenu(fileName = "TerrainLocalizationSetting.asset", menuName = "LocalizationSetting/Terrain Setting", order = 2000)]
    public class TerrainLocalizationSetting : LocalizationSetting
    {
        /// <summary>
        /// Closes the generic SerializeDictionary over the scenery and modifier types so the field
        /// has a concrete serializable type.
        /// </summary>
        [Serializable]
        public class SerializeDictionaryTerrain : SerializeDictionary<SceneryParams.TScenery, TerrainLocalizationModifier> { }

        [SerializeField] private SerializeDictionaryTerrain _setting = new SerializeDictionaryTerrain();

        public SerializeDictionary<SceneryParams.TScenery, TerrainLocalizationModifier> Setting => _setting;

        /// <summary>
        /// Null when the scenery has no entry.
        /// </summary>
        public TerrainLocalizationModifier GetDataModifier(SceneryParams.TScenery scenery)
        {
            return Setting.TryGetValue(scenery, out var modifier) ? modifier : null;
        }
    }
}
