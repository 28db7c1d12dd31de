/*
 * Switches two sets of lights when the volume is entered or left. Inside, inLights are enabled and
 * outLights disabled; outside, inLights are disabled and outLights are enabled unless the
 * environment service last reported DAY. It subscribes to the service's configuration event in
 * Initialize and unsubscribes in Destroy, and each configuration updates the stored daytime.
 */
using System.Collections.Generic;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Zenject;

namespace Core.CullingSystem.Behaviours
{
    public class LightsVolumeBehaviour : BaseVolumeBehaviour
    {
        public List<Light> inLights;
        public List<Light> outLights;

        private EnvironmentParams.TDaytime _currentDaytime;

        /// <summary>
        /// _isInside follows the Set* hooks, which the configuration handler calls directly without
        /// going through OnSetOutsideBehaviour.
        /// </summary>
        private bool _isInside;

        [Inject]
        private IEnvironmentService _environmentService;

        /// <summary>
        /// The injected service must be in place before Initialize(queue) runs, because the
        /// subscription dereferences it.
        /// </summary>
        protected override void Initialize()
        {
            _environmentService.OnEnvConfiguration += OnEnvConfiguration;
        }

        private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            _currentDaytime = environmentConfiguration.CurrentDaytime;

            // Each new configuration reapplies the outside state with the new daytime while outside.
            if (!_isInside)
                SetOutsideBehaviour();
        }

        public override void SetInsideBehaviour()
        {
            base.SetInsideBehaviour();
            _isInside = true;

            foreach (Light inLight in inLights)
            {
                if (inLight != null)
                    inLight.enabled = true;
            }

            foreach (Light outLight in outLights)
            {
                if (outLight != null)
                    outLight.enabled = false;
            }
        }

        public override void SetOutsideBehaviour()
        {
            base.SetOutsideBehaviour();
            _isInside = false;

            foreach (Light inLight in inLights)
            {
                if (inLight != null)
                    inLight.enabled = false;
            }

            foreach (Light outLight in outLights)
            {
                if (outLight != null)
                    outLight.enabled = _currentDaytime != EnvironmentParams.TDaytime.DAY;
            }
        }

        public override void Destroy()
        {
            _environmentService.OnEnvConfiguration -= OnEnvConfiguration;
        }
    }
}
