/*
 * Bridge manager that instantiates post-processing profile prefabs for the environment service.
 * Initialize loads a PostProcessingSetting only when the configuration enables post-processing,
 * and the setting is loaded again when the scenery service becomes ready; bridge readiness is
 * signalled each time. Apply then either keeps one shared profile or rebuilds the per-daytime
 * profiles. SetActive shows or hides whatever instances the manager currently holds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.tellador.CommonTools.Utils;
using TellaDor.Configuration;

namespace TellaDor.Services.EnvironmentService.PostProcessing
{
    public class PostProcessingManager : EnvironmentBridgeManager
    {
        private PostProcessingSetting _postProcessingSetting;
        /// <summary>
        /// Instances created and owned by this manager; they are destroyed on each daytime rebuild.
        /// </summary>
        private List<GameObject> _currentPostProcessProfiles = new List<GameObject>();
        /// <summary>
        /// Set from "Configuration_PostProEnabled". Apply returns early while it is false.
        /// </summary>
        bool _postProcessingEnabled;

        public PostProcessingManager(TellaDor.Configuration.IConfiguration configuration) : base(configuration)
        {
            _configuration = configuration;
        }

        public override void Initialize(EnvironmentConfigurationParams environmentConfigurationOverride, Transform transform)
        {
            base.Initialize(environmentConfigurationOverride, transform);

            // The setting asset is fetched only when the key exists and its value is true.
            if (_configuration.TryGetValue("Configuration_PostProEnabled", out _postProcessingEnabled) && _postProcessingEnabled)
                this._postProcessingSetting = _configuration.GetSetting<PostProcessingSetting>();
            
            SendBridgeReady();
        }

        protected override void OnSceneryServiceReady(IService service)
        {
            // Fetched here without checking the enabled flag; Apply still checks that flag.
            this._postProcessingSetting = _configuration.GetSetting<PostProcessingSetting>();

            SendBridgeReady();
        }

        public override void Apply(EnvironmentParams.TDaytime daytime)
        {
            if (!_postProcessingEnabled)
                return;

            // Unity's bool conversion is false for a null or destroyed asset.
            if (!_postProcessingSetting)
            {
                Debug.LogWarning("No se ha definido PostProcessingSetting o no se encuentra habilid");
                return;
            }

            switch (_postProcessingSetting.PostProcessingBy)
            {
                case PostProcessingSetting.PostProcessingType.COMMON:
                    ByCommon();
                    break;
                case PostProcessingSetting.PostProcessingType.DAYTIME:
                    ByDaytime(daytime);
                    break;
            }
        }
        private void ByCommon()
        {
            // COMMON instantiates the shared profile once, and later calls keep that instance.
            if (_currentPostProcessProfiles.Count > 0)
                return;

            _currentPostProcessProfiles.Add(UnityEngine.Object.Instantiate(_postProcessingSetting.CommonPostProcessingProfile));
        }

        private void ByDaytime(EnvironmentParams.TDaytime daytime)
        {
            // Unity defers Destroy to the end of the frame. The list is cleared at once, so
            // SetActive no longer touches these instances.
            foreach (GameObject profile in _currentPostProcessProfiles)            
                UnityEngine.Object.Destroy(profile);

            _currentPostProcessProfiles.Clear();

            PostProcessingKey key = new PostProcessingKey(daytime);
            // The key comparer matches on daytime only, so a fresh key finds the stored preset.
            if (_postProcessingSetting.Setting.TryGetValue(key, out PostProcessingModifier postProcessing))
            {
                // Each of the three slots is optional; for example, a preset with only a main
                // profile yields one instance.
                if (postProcessing.MainPostProcessingProfile != null)
                    _currentPostProcessProfiles.Add(UnityEngine.Object.Instantiate(postProcessing.MainPostProcessingProfile));

                if(postProcessing.RearviewPostProcessingProfile != null)
                    _currentPostProcessProfiles.Add(UnityEngine.Object.Instantiate(postProcessing.RearviewPostProcessingProfile));

                if(postProcessing.PassengerPostProcessingProfile != null)
                    _currentPostProcessProfiles.Add(UnityEngine.Object.Instantiate(postProcessing.PassengerPostProcessingProfile));

                return;
            }

            // With no preset the list stays empty, so SetActive then has nothing to change.
            Debug.LogWarning("No se ha encontrado definido el preset de postProcessing para la siguiente configuración " + daytime);
        }

        public override void SetActive(bool isOn)
        {
            foreach (GameObject profile in _currentPostProcessProfiles)            
                profile.SetActive(isOn);
        }
    }
}
