/*
 * Mirrors differential-lock telemetry onto a panel. Each frame, Update calls CheckValues, which
 * polls the telemetry service for three lock states, three lock inputs and the dashboard switch. A
 * lock image is shown only when its lock reads 1 and the dashboard switch also reads 1. The input
 * toggles follow their raw readings whatever the switch state. Each reading is acted on only when
 * it differs from the copy kept in a field, so the fields serve both as change detectors and as
 * the gated display state.
 */
#region

using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace TellaDor.HUD {
    public class HCOM_PI_DifferentialLock : GenericPanelHandlerPI {
        private HDES_PI_DifferentialLock _descriptor;
        /// <summary>
        /// Gated lock states, always 0 or 1. They are compared with raw readings, so a raw 1 held
        /// while the switch is off keeps differing and is re-gated to 0 every frame.
        /// </summary>
        private float _diffLockLong;
        private float _diffLockForward;
        private float _diffLockRear;
        /// <summary>
        /// Last raw lock-input readings, pushed unchanged to the matching Toggle controls.
        /// </summary>
        private float _diffLockLongToggle;
        private float _diffLockForwardToggle;
        private float _diffLockRearToggle;
        /// <summary>
        /// Last dashboard-switch reading; lock images may show only while this is exactly 1.
        /// </summary>
        private float _keyActiveValue;
        #region setup

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
            _descriptor = (HDES_PI_DifferentialLock)descriptor;

            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        /// <summary>
        /// Null descriptor entries are skipped. The three icons share the DashboardSwitch id, so
        /// one switch change shows or hides every icon stored under it.
        /// </summary>
        protected override void InitDict() {
            if (_descriptor.DiffLockLongImage != null) AddSprite(TelemetryId.DiffLockLong, _descriptor.DiffLockLongImage);
            if (_descriptor.DiffLockForwardImage != null) AddSprite(TelemetryId.DiffLockForward, _descriptor.DiffLockForwardImage);
            if (_descriptor.DiffLockRearImage != null) AddSprite(TelemetryId.DiffLockRear, _descriptor.DiffLockRearImage);

            if (_descriptor.DiffLockLongIcon != null) AddSprite(TelemetryId.DashboardSwitch, _descriptor.DiffLockLongIcon);
            if (_descriptor.DiffLockForwardIcon != null) AddSprite(TelemetryId.DashboardSwitch, _descriptor.DiffLockForwardIcon);
            if (_descriptor.DiffLockRearIcon != null) AddSprite(TelemetryId.DashboardSwitch, _descriptor.DiffLockRearIcon);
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
        /// Converts the value to a bool through ParseDataToT, then sets every image stored under
        /// the id to match; ids with no registered images are ignored.
        /// </summary>
        protected override void ApplyOnPanel(TelemetryId id, float value) {
            var isOn = (bool)ParseDataToT(value, typeof(bool));
            if (!sprites.ContainsKey(id)) return;
            foreach (var image in sprites[id]) {
                SetActive(image, isOn);
            }
        }

        private void CheckValues() {
            if (_telemetryService.TryGetValue(TelemetryId.DiffLockForward, out float diffLockForward)) {
                if (diffLockForward != _diffLockForward) {
                    // Example: raw 1 with the switch at 1 stores and shows 1; with the switch at 0
                    // it stores 0 and hides the image.
                    _diffLockForward = diffLockForward == 1 && _keyActiveValue == 1 ? 1 : 0;
                    ApplyOnPanel(TelemetryId.DiffLockForward, _diffLockForward);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.ForwardLockInput, out float forwardLockInput)) {
                if (forwardLockInput != _diffLockForwardToggle) {
                    _diffLockForwardToggle = forwardLockInput;
                    SetTelemetryParam(_descriptor.DiffLockForwardToogle, _diffLockForwardToggle);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.DiffLockLong, out float diffLockLong)) {
                if (diffLockLong != _diffLockLong) {
                    _diffLockLong = diffLockLong == 1 && _keyActiveValue == 1 ? 1 : 0;
                    ApplyOnPanel(TelemetryId.DiffLockLong, _diffLockLong);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.LongLockInput, out float longLockInput)) {
                if (longLockInput != _diffLockLongToggle) {
                    _diffLockLongToggle = longLockInput;
                    SetTelemetryParam(_descriptor.DiffLockLongToogle, _diffLockLongToggle);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.DiffLockRear, out float diffLockRear)) {
                if (diffLockRear != _diffLockRear) {
                    _diffLockRear = diffLockRear == 1 && _keyActiveValue == 1 ? 1 : 0;
                    ApplyOnPanel(TelemetryId.DiffLockRear, _diffLockRear);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.RearLockInput, out float rearLockInput)) {
                if (rearLockInput != _diffLockRearToggle) {
                    _diffLockRearToggle = rearLockInput;
                    SetTelemetryParam(_descriptor.DiffLockRearToogle, _diffLockRearToggle);
                }
            }
            // The switch is read last, so its change reaches the lock images only on the next
            // frame, when the lock fields are compared again.
            if (_telemetryService.TryGetValue(TelemetryId.DashboardSwitch, out float dashboardSwitch)) {
                if (dashboardSwitch != _keyActiveValue) {
                    _keyActiveValue = dashboardSwitch;
                    ApplyOnPanel(TelemetryId.DashboardSwitch, _keyActiveValue);
                    // Zeroing the lock fields makes any lock still reading 1 differ next frame,
                    // which re-runs the gate and hides its image.
                    if (_keyActiveValue == 0) {
                        _diffLockForward = 0;
                        _diffLockLong = 0;
                        _diffLockRear = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Any nonzero value ticks the toggle (0.5 gives true); only exactly 0 clears it.
        /// </summary>
        private void SetTelemetryParam(Toggle toggle, float data) {
            toggle.isOn = !(data == 0);
        }
    }
}
