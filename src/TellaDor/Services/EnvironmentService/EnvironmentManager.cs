/*
 * Keeps the configuration override's CurrentDegrees equal to a base temperature plus a daytime
 * offset. A weather Apply resets the base to that weather modifier's DefaultDegrees and then adds
 * the current daytime's offset. A daytime Apply updates the hour, removes the offset added last
 * and adds the new one, so offsets never pile up. Initialize must run before either Apply, because
 * it loads the daytime modifier they read.
 */
using System.Collections.Generic;
using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class EnvironmentManager : EnvironmentBridgeManager
    {
        private EnvironmentSetting _environmentSetting;
        private DaytimeModifier _daytimeModifier;
        /// <summary>
        /// The daytime offset currently included in CurrentDegrees. Example: a weather default of
        /// 10 with offset +3 gives 13; moving to a daytime with offset -2 gives 13 - 3 = 10, then
        /// 10 - 2 = 8.
        /// </summary>
        private int _currentVariationDegrees = 0;

        public EnvironmentManager(IConfiguration configuration) : base(configuration)
        {
            _configuration = configuration;
        }


        protected override void OnSceneryServiceReady(IService service)
        {
            _environmentSetting = _configuration.GetSetting<EnvironmentSetting>();
            SendBridgeReady();
        }
        
        
        public override void Initialize(EnvironmentConfigurationParams environmentConfigurationOverride,
            Transform transform)
        {
            base.Initialize(environmentConfigurationOverride, transform);
            _environmentSetting = _configuration.GetSetting<EnvironmentSetting>();
            _environmentSetting.GetModifier(EnvironmentParams.TModifiers.DAYTIME, out IModifierEnvironment daytimeModifier);
            _daytimeModifier = (DaytimeModifier)daytimeModifier;
            SendBridgeReady();
        }
        
        public override void Apply(EnvironmentParams.TDaytime daytime)
        {
            // The daytime entry is looked up by the override's CurrentDaytime field, so that field
            // decides both the hour and the new offset.
            _environmentConfigurationOverride.CurrentDaytimeHour =
                _daytimeModifier.Dictionary[_environmentConfigurationOverride.CurrentDaytime].DaytimeHour;
            _environmentConfigurationOverride.CurrentDegrees -= _currentVariationDegrees;
            ApplyVariationDegrees();
        }
        
        public override void Apply(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity)
        {
            _environmentSetting.GetSetting(EnvironmentConditions.TWeatherToTModifers[weather],
                out EnvironmentModifier modifierEnv);
            // Overwrites the degrees outright, which drops the old offset; ApplyVariationDegrees
            // then adds the current one exactly once.
            _environmentConfigurationOverride.CurrentDegrees = modifierEnv.DefaultDegrees;
            ApplyVariationDegrees();
        }

        private void ApplyVariationDegrees()
        {
            // Records the offset before adding it, so the next daytime Apply can subtract exactly
            // this amount.
            _currentVariationDegrees =
                _daytimeModifier.Dictionary[_environmentConfigurationOverride.CurrentDaytime].VariationDegrees;
            _environmentConfigurationOverride.CurrentDegrees += _currentVariationDegrees;
        }
    }
}
