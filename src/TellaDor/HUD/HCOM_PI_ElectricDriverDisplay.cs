/*
 * Shows odometer, distance, average velocity and travel time on text fields by polling telemetry
 * every frame. CheckValues compares each reading with a cached copy and calls the matching handler
 * only when it changes. The handlers pass the value to SetTextValue or SetTimeTextValue, which
 * format it with a DriverDisplay or blank the field depending on engine, key and animation state.
 * Two speed flags are also tracked; they arrive as floats, and any nonzero value means true.
 * DisplayIndicators and ForceDisplayIndicators push the current values through the same handlers
 * without waiting for a change.
 */
using System;
using TellaDor.Services;
using TellaDor.Services.Telemetry;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    [Serializable]
    public class HCOM_PI_ElectricDriverDisplay : GenericPanelHandlerPI
    {
        #region Variables

        private HDES_ElectricDriverDisplay _descriptor;

        private DriverDisplay _driverDisplay;

        /// <summary>
        /// Cached copies of the last forwarded readings. Each starts at 0, so a first reading of 0
        /// is not forwarded by CheckValues, only by a display refresh.
        /// </summary>
        private float _odometer;
        private float _distanceTraveled;
        private float _averageVelocity;
        private float _timeTravelInSeconds;
        private bool _sufficientMeanSpeed;
        private bool _sufficientSpeed;

        private const float DEFAULT_ZERO = 0.0f;

        #endregion

        /// <summary>
        /// Initialization does not wait for vehicle data; the component is marked initialized at
        /// once.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_ElectricDriverDisplay) descriptor;
            _driverDisplay = new DriverDisplay();
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        #region Indicators Display Handler

        protected override void DisplayIndicators(bool state)
        {
            SetDatabusValues(state);
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            SetDatabusValues(state);
        }

        /// <summary>
        /// Reads each value with DEFAULT_ZERO as the fallback and calls the handlers directly. The
        /// caches are not touched, so the next poll still compares against the last polled value.
        /// </summary>
        private void SetDatabusValues(bool state)
        {
            OnOdometer(GetValue(TelemetryId.Odometer, DEFAULT_ZERO));
            OnDistanceTraveled(GetValue(TelemetryId.DistanceTraveled, DEFAULT_ZERO));
            OnAverageVelocity(GetValue(TelemetryId.AverageVelocity, DEFAULT_ZERO));
            OnTimeTravelInSeconds(GetValue(TelemetryId.TimeTravelInSeconds, DEFAULT_ZERO));
        }

        #endregion

        #region Actions

        private void SetTextValue(Text text, float value)
        {
            if (ObjectUtil.IsNull(text)) return;
            // Example: engine off, no animation and key -1 blanks the field, while key 0 with the
            // engine off shows the value.
            if (IsEngineRunning || IsInitialAnimation || (KeyState == 0 && !IsEngineRunning))
                _driverDisplay.SetKilometersTextValue(text,
                    value);
            else
                _driverDisplay.ShutOffDisplay(text);
        }

        private void SetTimeTextValue(Text text, float value)
        {
            if (ObjectUtil.IsNull(text)) return;

            if (IsEngineRunning || IsInitialAnimation || (KeyState == 0 && !IsEngineRunning))
                _driverDisplay.SetTimeTextValue(text, value);
            else
                _driverDisplay.ShutOffDisplay(text);
        }

        #endregion

        #region Data Bus

        private void OnOdometer(float data)
        {
            // Text fields not assigned in the descriptor are skipped.
            if (ObjectUtil.IsNotNull(_descriptor.OdometerText))
                SetTextValue(_descriptor.OdometerText, data);
        }

        private void OnDistanceTraveled(float data)
        {
            if (ObjectUtil.IsNotNull(_descriptor.DistanceTraveledText))
                SetTextValue(_descriptor.DistanceTraveledText, data);
        }

        private void OnAverageVelocity(float data)
        {
            if (ObjectUtil.IsNotNull(_descriptor.AverageDistanceText))
                SetTextValue(_descriptor.AverageDistanceText, data);
        }

        private void OnTimeTravelInSeconds(float data)
        {
            if (ObjectUtil.IsNotNull(_descriptor.TimeTravelText))
                SetTimeTextValue(_descriptor.TimeTravelText, data);
        }

        private void OnSufficientSpeed(bool data)
        {
            _sufficientSpeed = data;
        }

        private void OnSufficientMeanSpeed(bool data)
        {
            _sufficientMeanSpeed = data;
        }

        #endregion

        #region Update

        private void CheckValues()
        {
            // Each of the four numeric readings follows the same pattern: skip if TryGetValue
            // fails, otherwise update the cache and notify only on a change.
            if (_telemetryService.TryGetValue(TelemetryId.Odometer, out float odometerValue))
            {
                if (_odometer != odometerValue)
                {
                    _odometer = odometerValue;
                    OnOdometer(odometerValue);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.DistanceTraveled, out float distanceTraveled))
            {
                if (_distanceTraveled != distanceTraveled)
                {
                    _distanceTraveled = distanceTraveled;
                    OnDistanceTraveled(distanceTraveled);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.AverageVelocity, out float averageVelocity))
            {
                if (_averageVelocity != averageVelocity)
                {
                    _averageVelocity = averageVelocity;
                    OnAverageVelocity(averageVelocity);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.TimeTravelInSeconds, out float timeTravelInSeconds))
            {
                if (_timeTravelInSeconds != timeTravelInSeconds)
                {
                    _timeTravelInSeconds = timeTravelInSeconds;
                    OnTimeTravelInSeconds(timeTravelInSeconds);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.SufficientSpeed, out float sufficientSpeedFloat))
            {
                // The flag arrives as a float: 0 means false and anything else (1, 0.5, -1) means
                // true. The cache is updated inside OnSufficientSpeed, not here.
                bool sufficientSpeed = sufficientSpeedFloat != 0;
                if (_sufficientSpeed != sufficientSpeed)
                {
                    OnSufficientSpeed(sufficientSpeed);
                }
            }


            if (_telemetryService.TryGetValue(TelemetryId.SufficientMeanSpeed, out float sufficientMeanSpeedFloat))
            {
                bool sufficientMeanSpeed = sufficientMeanSpeedFloat != 0;
                if (_sufficientMeanSpeed != sufficientMeanSpeed)
                {
                    OnSufficientMeanSpeed(sufficientMeanSpeed);
                }
            }
        }

        /// <summary>
        /// Runs the base per-frame work and then polls; the handlers reached from here use
        /// _descriptor, which InitializeComponent sets.
        /// </summary>
        protected override void Update()
        {
            base.Update();
            CheckValues();
        }

        #endregion
    }
}
