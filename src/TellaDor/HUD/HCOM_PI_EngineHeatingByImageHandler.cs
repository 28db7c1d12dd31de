/*
 * Polling counterpart of the bus-driven engine heating row. Each frame, Update reads the engine
 * temperature from telemetry and repaints the images only when it differs from the cached reading.
 * The ignition and engine-running overrides refresh or grey the row as in the bus version, but
 * here the images handler is created before base initialisation.
 */
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

/**
 * Component control for images in panel displayed at Hud
 */

namespace TellaDor.HUD
{
    public class HCOM_PI_EngineHeatingByImageHandler : GenericPanelHandlerPI
    {	    
        private HDES_GP_EngineHeatingByImage _descriptor;
        private EngineHeatingByImageHandler _engineHeatingByImageHandler;
        private float _engineTemperature;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_GP_EngineHeatingByImage)descriptor;
            _engineHeatingByImageHandler = new EngineHeatingByImageHandler(_descriptor, _descriptor.engineHeatingImages.totalImages);
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _engineHeatingByImageHandler.SetInitialValues();
        }

        /// <summary>
        /// Uses the polled value directly, under the same engine-running and key checks as the bus
        /// version.
        /// </summary>
        private void OnEngineTemperature(float value)
        {
            if (_descriptor.engineHeatingImages.totalImages.Length == 0) return;
            if (IsEngineRunning && KeyState >= 0)
            {
                _engineHeatingByImageHandler.SetSetEngineHeatingValue(value);
            }
        }

        /// <summary>
        /// A key of 0 or above reads the current temperature through NeedleValueFor even when the
        /// engine is off; -1 greys the row.
        /// </summary>
        protected override void OnIgnitionKey(int keyState)
        {
            KeyState = keyState;
            if (KeyState >= 0)
            {
                if (_descriptor.engineHeatingImages.totalImages.Length != 0)
                {
                    _engineHeatingByImageHandler.SetSetEngineHeatingValue(NeedleValueFor(TelemetryId.EngineTemperature));
                }
            }
            else if (KeyState == -1)
            {
                _engineHeatingByImageHandler.SetInitialValues();
            }
        }

        protected override void OnEngineRunning(bool isEngineRunning)
        {
            IsEngineRunning = isEngineRunning;
            if (IsEngineRunning)
                OnIgnitionKey(this.GetValue<int>(TelemetryId.IgnitionKey, 0));
        }

        /// <summary>
        /// An empty image array skips polling entirely, so the cached temperature never updates.
        /// </summary>
        private void CheckValues()
        {
            if (_descriptor.engineHeatingImages.totalImages.Length != 0)
            {
                if(_telemetryService.TryGetValue(TelemetryId.EngineTemperature, out float engineTemperature))
                {
                    if (_engineTemperature != engineTemperature)
                    {
                        _engineTemperature = engineTemperature;
                        OnEngineTemperature(engineTemperature);
                    }
                }
            }
        }

        /// <summary>
        /// Until InitializeComponent finishes, both the base update and the polling are skipped.
        /// </summary>
        protected override void Update()
        {
            if (!Initialized)
                return;
            base.Update();
            CheckValues();
        }
    }
}
