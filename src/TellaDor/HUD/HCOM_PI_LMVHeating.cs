/*
 * Mirrors three heating switches onto a panel. Each frame, CheckValues polls mirror, windshield
 * and auxiliary heating, plus the dashboard switch. Each heating toggle follows its raw reading,
 * while its image shows only when the reading is 1 and the dashboard switch is on. The stored
 * values serve both as change detectors and as the gated display state.
 */
#region

using UnityEngine;
using UnityEngine.UI;
using TellaDor.Services.Telemetry;

#endregion

namespace TellaDor.HUD {
    public class HCOM_PI_LMVHeating : GenericPanelHandlerPI {
        private HDES_PI_LMVHeating _descriptor;
        /// <summary>
        /// True only while the dashboard switch reads exactly 1.
        /// </summary>
        private bool _keyActiveValue;
        /// <summary>
        /// Gated states, always 0 or 1. They are compared with raw readings, so a raw 1 kept while
        /// the switch is off differs every frame, and the toggle and hidden image are re-applied
        /// each time.
        /// </summary>
        private float _mirrorHeatingValue;
        private float _windshieldHeatingValue;
        private float _auxHeatingValue;
        #region setup

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
            _descriptor = (HDES_PI_LMVHeating)descriptor;

            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        /// <summary>
        /// Registers base sprites first. All three icons go under DashboardSwitch, so one switch
        /// change shows or hides every icon stored under it.
        /// </summary>
        protected override void InitDict() {
            base.InitDict();
            if (_descriptor.mirrorHeatingImage != null) AddSprite(TelemetryId.MirrorHeating,  _descriptor.mirrorHeatingImage);
            if (_descriptor.mirrorHeatingIcon != null) AddSprite(TelemetryId.DashboardSwitch,  _descriptor.mirrorHeatingIcon);

            if (_descriptor.windshieldHeatingImage != null) AddSprite(TelemetryId.WindshieldHeating,  _descriptor.windshieldHeatingImage);
            if (_descriptor.windshieldHeatingIcon != null) AddSprite(TelemetryId.DashboardSwitch,  _descriptor.windshieldHeatingIcon);

            if (_descriptor.auxHeatingImage != null) AddSprite(TelemetryId.AuxHeating,  _descriptor.auxHeatingImage);
            if (_descriptor.auxHeatingIcon != null) AddSprite(TelemetryId.DashboardSwitch,  _descriptor.auxHeatingIcon);
        }
        #endregion

        protected override void Update() {
            base.Update();
            CheckValues();
        }

        protected override void OnEngineRunning(bool isEngineRunning) {
            IsEngineRunning = isEngineRunning;
        }

        protected override void OnIgnitionKey(int keyState) {
            KeyState = keyState;
        }

        /// <summary>
        /// Converts the value to a bool via ParseDataToT and sets each image under the id to match;
        /// unregistered ids are ignored.
        /// </summary>
        protected override void ApplyOnPanel(TelemetryId id, float value) {
            var isOn = (bool)ParseDataToT(value, typeof(bool));
            if (!sprites.ContainsKey(id)) return;
            foreach (var image in sprites[id]) {
                SetActive(image, isOn);
            }
        }

        private void CheckValues() {
            if (_telemetryService.TryGetValue(TelemetryId.MirrorHeating, out float mirrorHeating)) {
                bool isOn = mirrorHeating == 1;
                // Example: raw 1 with the switch on stores 1, ticks the toggle and shows the
                // image; with the switch off the toggle is still ticked but the image is hidden.
                if (_mirrorHeatingValue != mirrorHeating) {
                    _mirrorHeatingValue = mirrorHeating == 1 && _keyActiveValue ? 1 : 0;
                    SetTelemetryParam(_descriptor.mirrorHeatingToogle, isOn);
                    ApplyOnPanel(TelemetryId.MirrorHeating, _mirrorHeatingValue);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.WindshieldHeating, out float windshieldHeating)) {
                bool isOn = windshieldHeating == 1;
                if (_windshieldHeatingValue != windshieldHeating) {
                    _windshieldHeatingValue = windshieldHeating == 1 && _keyActiveValue ? 1 : 0;
                    SetTelemetryParam(_descriptor.windshieldHeatingToogle, isOn);
                    ApplyOnPanel(TelemetryId.WindshieldHeating, _windshieldHeatingValue);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.AuxHeating, out float auxHeating)) {
                bool isOn = auxHeating == 1;
                if (_auxHeatingValue != auxHeating) {
                    _auxHeatingValue = auxHeating == 1 && _keyActiveValue ? 1 : 0;
                    SetTelemetryParam(_descriptor.auxHeatingToogle, isOn);
                    ApplyOnPanel(TelemetryId.AuxHeating, _auxHeatingValue);
                }
            }
            // The switch is read after the heaters, so its effect on their images appears on the
            // next frame.
            if (_telemetryService.TryGetValue(TelemetryId.DashboardSwitch, out float dashboardSwitch)) {
                bool isSwitchOn = dashboardSwitch == 1;
                if (_keyActiveValue != isSwitchOn) {
                    _keyActiveValue = isSwitchOn;
                    ApplyOnPanel(TelemetryId.DashboardSwitch, dashboardSwitch);
                    // Zeroing the stored states makes any heater still reading 1 differ next
                    // frame, where it is re-gated and its image hidden.
                    if (!_keyActiveValue) {
                        _mirrorHeatingValue = 0;
                        _windshieldHeatingValue = 0;
                        _auxHeatingValue = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the toggle directly from the ungated reading.
        /// </summary>
        private void SetTelemetryParam(Toggle toggle, bool isOn) {
            toggle.isOn = isOn;
        }
    }
}
