/*
 * Holds one scenery/localization pair of names together with the setting assets for that pair;
 * each instance is one cell of the ScenesData grid. Equality compares both names, and GetSetting
 * returns the first assigned field of the requested type, or null.
 */
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.PostProcessing;
using TellaDor.Services.EnvironmentService.Shadow;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [System.Serializable]
    public class ScenesLocalizedData
    {
        [SerializeField]
        public string scenary;
        [SerializeField]
        public string localization;
        [SerializeField]
        private EnvironmentSetting _envSetting;
        [SerializeField]
        private TrafficSetting _trafficSetting;
        [SerializeField]
        private EnviroSkySetting _enviroSkySettings;
        [SerializeField]
        private PostProcessingSetting _postProcessingSetting;
        [SerializeField]
        private ShadowSetting _shadowSetting;
        [SerializeField]
        private VegetationSetting _vegetationSetting;
        [SerializeField]
        private MinimapSetting _minimapSetting;
        public ScenesLocalizedData(string scenary, string localization)
        {
            this.scenary = scenary;
            this.localization = localization;
        }
        /// <summary>
        /// ScenesData relies on this comparison when it calls List.Remove on its grid.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as ScenesLocalizedData;
            return other != null && scenary.Equals(other.scenary) && localization.Equals(other.localization);
        }
        /// <summary>
        /// Unlike ScenesDataModifier, this method checks no basic, camera or spawn point field, so
        /// those types always give null. A null field fails the is test and is skipped.
        /// </summary>
        public T GetSetting<T>() where T : ScriptableObject
        {
            if (_envSetting is T)
                return _envSetting as T;
            if (_enviroSkySettings is T)
                return _enviroSkySettings as T;
            if (_trafficSetting is T)
                return _trafficSetting as T;
            if (_postProcessingSetting is T)
                return _postProcessingSetting as T;
            if (_minimapSetting is T)
                return _minimapSetting as T;
            if (_shadowSetting is T)
                return _shadowSetting as T;
            if (_vegetationSetting is T)
                return _vegetationSetting as T;
            return default(T);
        }
    }
}
