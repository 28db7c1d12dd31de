/*
 * Shows transfer-box telemetry on a panel. Each frame, CheckValues polls the GearTortu state, the
 * neutral state, the selected box type and the dashboard switch. The GearTortu and neutral images
 * are shown only when their reading is 1 and the switch reads 1. The box type ticks one of three
 * toggles. Each reading is acted on only when it differs from the field holding the last one.
 */
#region

using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace TellaDor.HUD {
    public class HCOM_PI_TransferBox : GenericPanelHandlerPI {
        private HDES_PI_TransferBox _descriptor;
        /// <summary>
        /// Gated 0 or 1 state, compared with raw readings, so a raw 1 held with the switch off is
        /// re-gated every frame.
        /// </summary>
        private float _tortoiseMod;
        private float _keyActiveValue;
        private float _transferBoxNeutral;
        /// <summary>
        /// Starts at -1, so the first type reading, even 0, differs and selects a toggle.
        /// </summary>
        private float _transferBoxTypeToggle = -1;
        #region setup

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
            _descriptor = (HDES_PI_TransferBox)descriptor;

            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        /// <summary>
        /// Only the GearTortu icon is tied to the dashboard switch; the neutral image has no icon.
        /// </summary>
        protected override void InitDict() {
            if (_descriptor.TrasmissionModImage != null) AddSprite(TelemetryId.GearTortu,  _descriptor.TrasmissionModImage);
            if (_descriptor.TrasmissionModIcon != null) AddSprite(TelemetryId.DashboardSwitch,  _descriptor.TrasmissionModIcon);
            if (_descriptor.TransferBoxNeutralImage != null) AddSprite(TelemetryId.TransferBoxNeutral,  _descriptor.TransferBoxNeutralImage);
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
        /// Converts the value via ParseDataToT and sets each image under the id to match.
        /// </summary>
        protected override void ApplyOnPanel(TelemetryId id, float value) {
            var isOn = (bool)ParseDataToT(value, typeof(bool));
            if (!sprites.ContainsKey(id)) return;
            foreach (var image in sprites[id]) {
                SetActive(image, isOn);
            }
        }

        void CheckValues() {
            if (_telemetryService.TryGetValue(TelemetryId.GearTortu, out float tortoiseMod)) {
                if (tortoiseMod != _tortoiseMod) {
                    _tortoiseMod = tortoiseMod == 1 && _keyActiveValue == 1 ? 1 : 0;
                    ApplyOnPanel(TelemetryId.GearTortu, _tortoiseMod);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.TransferBoxNeutral, out float transferBoxNeutral)) {
                if (transferBoxNeutral != _transferBoxNeutral) {
                    _transferBoxNeutral = transferBoxNeutral == 1 && _keyActiveValue == 1 ? 1 : 0;
                    ApplyOnPanel(TelemetryId.TransferBoxNeutral, _transferBoxNeutral);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.TransferBoxTypeInput, out float transferBoxTypeInput)) {
                if (transferBoxTypeInput != _transferBoxTypeToggle) {
                    _transferBoxTypeToggle = transferBoxTypeInput;
                    SetTransferBoxParam();
                }
            }
            // Read last, so a switch change reaches the gated images on the next frame through the
            // zeroed fields.
            if (_telemetryService.TryGetValue(TelemetryId.DashboardSwitch, out float dashboardSwitch)) {
                if (dashboardSwitch != _keyActiveValue) {
                    _keyActiveValue = dashboardSwitch;
                    ApplyOnPanel(TelemetryId.DashboardSwitch, _keyActiveValue);
                    if (_keyActiveValue == 0) {
                        _tortoiseMod = 0;
                        _transferBoxNeutral = 0;
                    }
                }
            }
        }

        void SetTransferBoxParam() {
            // 0, 1 and 2 tick the low, neutral and high toggles; any other reading changes
            // nothing. Without a high toggle, 2 unticks the low toggle instead.
            switch (_transferBoxTypeToggle) {
                case 0:
                    _descriptor.TransmissionLowToggle.isOn = true;
                    break;
                case 1:
                    _descriptor.TransmissionNeutralToggle.isOn = true;
                    break;
                case 2:

                    if (_descriptor.TransmissionHighToggle != null)
                        _descriptor.TransmissionHighToggle.isOn = true;
                    else
                        _descriptor.TransmissionLowToggle.isOn = false;
                    break;
            }
        }
    }
}
