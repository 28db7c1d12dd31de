/*
 * Keeps a UI slider in step with engine temperature telemetry. After InitializeComponent sets
 * Initialized, each Update polls the temperature and passes it on only when it differs from the
 * last value read. OnEngineTemperature writes it to the slider only while the engine is running
 * and the key state is non-negative. The ignition and engine-running hooks keep KeyState and
 * IsEngineRunning current. A non-negative key pushes the current temperature at once, and KEYOFF
 * resets the slider to 0.
 */
using TellaDor.Services.Telemetry;
using Sirenix.OdinInspector;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HCOM_PI_HeatingSlider : GenericPanelHandlerPI
    {
        private HDES_GP_HeatingSlider _descriptor;
        private float _engineTemperature;

        /// <summary>
        /// The cast throws if the descriptor is of another type, and Initialized is set only after
        /// base initialization, so Update stays idle until then.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_GP_HeatingSlider)descriptor;

            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _descriptor.heatingSlider.value = 0;
        }

        private void OnEngineTemperature(float value)
        {
            if (_descriptor.heatingSlider == null) return;

            // CheckValues has already stored the temperature, so a change seen while this gate is
            // closed is not sent again until the value changes once more or OnIgnitionKey pushes
            // it.
            if (IsEngineRunning && KeyState >= 0)
            {
                SetEngineHeatingValue(value);
            }
        }

        protected override void OnIgnitionKey(int keyState)
        {
            KeyState = keyState;

            if (KeyState >= 0)
            {
                if (_descriptor.heatingSlider != null)
                {
                    // Reads the temperature directly instead of waiting for change detection, so
                    // the slider catches up as soon as the key state turns non-negative.
                    SetEngineHeatingValue(_telemetryService.GetValue(TelemetryId.EngineTemperature));
                }
            }
            else if (KeyState == (int)EKeyState.KEYOFF) // key off
            {
                // Only the exact KEYOFF value resets the slider; any other negative state leaves
                // its last value shown.
                SetInitialValues();
            }
        }

        /// <summary>
        /// Set value in slider
        /// </summary>
        /// <param name="value"></param>
        private void SetEngineHeatingValue(float value)
        {
            _descriptor.heatingSlider.value = value;
        }

        protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
            // Re-runs the ignition logic with the current key telemetry, passing 0 as the second
            // argument.
            if (IsEngineRunning) OnIgnitionKey(this.GetValue<int>(TelemetryId.IgnitionKey, 0));
        }

        #region DataSource.

        private void CheckValues()
        {
            if (_descriptor.heatingSlider != null)
            {
                if (_telemetryService.TryGetValue(TelemetryId.EngineTemperature, out float engineTemperature))
                {
                    //check heating slider value
                    if (_engineTemperature != engineTemperature)
                    {
                        // The float comparison is exact, so any change is forwarded, but a first
                        // reading of 0 matches the field's initial value and is not sent.
                        _engineTemperature = engineTemperature;
                        OnEngineTemperature(engineTemperature);
                    }
                }
            }
        }
        #endregion

        #region UNITY CYCLE.

        protected override void Update()
        {
            if (!Initialized) return;
            base.Update();

            CheckValues();
        }
        #endregion

        public override void ShowComponent(object screenData) { }
    }
}
