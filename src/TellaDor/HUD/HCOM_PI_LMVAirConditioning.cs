/*
 * Copies air-conditioning telemetry onto a panel. Each frame, Update calls CheckValues, which
 * polls four lever readings, the air switch and the fan speed. The levers drive four sliders
 * directly, the air switch shows or hides its registered image, and the fan speed sets the
 * rotation of a wheel image. Each reading is acted on only when it differs from the copy kept in
 * the matching field.
 */
#region

using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace TellaDor.HUD {
    public class HCOM_PI_LMVAirConditioning : GenericPanelHandlerPI {
        private HDES_PI_LMVAirConditioning _descriptor;
        /// <summary>
        /// Last applied lever readings. They start at 0, so a first reading of 0 leaves the sliders
        /// as they were.
        /// </summary>
        private float slider1Value;
        private float slider2Value;
        private float slider3Value;
        private float slider4Value;
        private float airSwitchValue;
        private float fanSpeedValue;
        #region setup

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
            _descriptor = (HDES_PI_LMVAirConditioning)descriptor;

            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        /// <summary>
        /// Uses the Unity object truth test, so a missing or destroyed image is not registered.
        /// </summary>
        protected override void InitDict() {
            if (_descriptor.greenButtonON) AddSprite(TelemetryId.AirSwitch, _descriptor.greenButtonON);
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
        /// Converts the value to a bool via ParseDataToT and sets every image under the id to
        /// match; unregistered ids do nothing.
        /// </summary>
        protected override void ApplyOnPanel(TelemetryId id, float value) {
            var isOn = (bool)ParseDataToT(value, typeof(bool));
            if (!sprites.ContainsKey(id)) return;
            foreach (var image in sprites[id]) {
                SetActive(image, isOn);
            }
        }

        private void CheckValues() {
            if (_telemetryService.TryGetValue(TelemetryId.AirLever1, out float slider1)) {
                if (slider1 != slider1Value) {
                    slider1Value = slider1;
                    // The raw reading goes to the slider unscaled.
                    _descriptor.slider01.value = slider1Value;
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.AirLever2, out float slider2)) {
                if (slider2 != slider2Value) {
                    slider2Value = slider2;
                    _descriptor.slider02.value = slider2Value;
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.AirLever3, out float slider3)) {
                if (slider3 != slider3Value) {
                    slider3Value = slider3;
                    _descriptor.slider03.value = slider3Value;
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.AirLever4, out float slider4)) {
                if (slider4 != slider4Value) {
                    slider4Value = slider4;
                    _descriptor.slider04.value = slider4Value;
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.AirSwitch, out float airSwitch)) {
                if (airSwitch != airSwitchValue) {
                    airSwitchValue = airSwitch;
                    ApplyOnPanel(TelemetryId.AirSwitch, airSwitchValue);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.FanSpeed, out float fanSpeed)) {
                if (fanSpeed != fanSpeedValue) {
                    // Only readings of 0, 1, 10 and 11 rotate the wheel, to 68, 24, -18 and -65
                    // degrees about Z. Any other value leaves the wheel where it was but is still
                    // stored below, so it is not handled again until the reading changes.
                    switch (fanSpeed) {
                        case 0:
                            // Setting eulerAngles sets the wheel's world rotation, not its
                            // rotation relative to its parent.
                            _descriptor.airSpeedWheel.rectTransform.eulerAngles = new Vector3(0, 0, 68);
                            break;
                        case 1:
                            _descriptor.airSpeedWheel.rectTransform.eulerAngles = new Vector3(0, 0, 24);
                            break;
                        case 10:
                            _descriptor.airSpeedWheel.rectTransform.eulerAngles = new Vector3(0, 0, -18);
                            break;
                        case 11:
                            _descriptor.airSpeedWheel.rectTransform.eulerAngles = new Vector3(0, 0, -65);
                            break;
                    }


                    fanSpeedValue = fanSpeed;
                }
            }
        }
    }
}
