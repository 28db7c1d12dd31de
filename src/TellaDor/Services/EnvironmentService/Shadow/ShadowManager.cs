/*
 * Bridge manager that writes per-daytime shadow quality presets into Unity's global
 * QualitySettings. It loads ShadowSetting on Initialize and again when the scenery service becomes
 * ready, signalling readiness each time. Apply looks up the preset for a daytime. Tunnel mode,
 * switched through the IShadowManager methods, reapplies the last daytime with a longer shadow
 * distance.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.EnvironmentService.Shadow
{
    public class ShadowManager : EnvironmentBridgeManager, IShadowManager
    {
        private ShadowSetting _shadowSetting;
        /// <summary>
        /// Last daytime applied successfully, which the tunnel methods reapply. Before any success
        /// it holds the enum's default value.
        /// </summary>
        EnvironmentParams.TDaytime lastDaytime;
        bool usingTunnelDistance = false;

        public ShadowManager(TellaDor.Configuration.IConfiguration configuration) : base(configuration)
        {
            _configuration = configuration;
        }

        public override void Initialize(EnvironmentConfigurationParams environmentConfigurationOverride, Transform transform)
        {
            base.Initialize(environmentConfigurationOverride, transform);

            this._shadowSetting = _configuration.GetSetting<ShadowSetting>();

            SendBridgeReady();
        }

        protected override void OnSceneryServiceReady(IService service)
        {
            this._shadowSetting = _configuration.GetSetting<ShadowSetting>();

            SendBridgeReady();
        }

        public override void Apply(EnvironmentParams.TDaytime daytime)
        {
            if (ObjectUtil.IsNull(_shadowSetting))
            {
                Debug.LogWarning("No se ha definido el ShadowSetting");
                return;
            }

            ShadowKey key = new ShadowKey(daytime);
            if (!_shadowSetting.Setting.TryGetValue(key, out ShadowValue shadow))
            {
                Debug.LogWarning(string.Format("No se ha encontrado definido el preset de shadow para la siguiente configuración {0}", daytime));
                return;
            }

            // Recorded only after a preset is found.
            lastDaytime = daytime;

            // In tunnel mode, TunnelDistanceMultiplier is added to the preset distance; for
            // example, 80 + 40 = 120.
            QualitySettings.shadowDistance = usingTunnelDistance ? shadow.ShadowDistance + _shadowSetting.TunnelDistanceMultiplier : shadow.ShadowDistance;
            // Passes the cascade enum's numeric value.
            QualitySettings.shadowCascades = (int)shadow.ShadowCascades;
            QualitySettings.shadowCascade2Split = shadow.ShadowCascade2Split;
            QualitySettings.shadowCascade4Split = shadow.ShadowCascade4Split;
        }

        /// <summary>
        /// Each call flips tunnel mode, so two calls in a row restore the normal distance.
        /// </summary>
        public void ToggleTunnelDistance()
        {
            this.usingTunnelDistance = !this.usingTunnelDistance;
            this.Apply(lastDaytime);
        }

        public void OutOfTunnel()
        {
            this.usingTunnelDistance = false;
            this.Apply(lastDaytime);
        }
    }
}
