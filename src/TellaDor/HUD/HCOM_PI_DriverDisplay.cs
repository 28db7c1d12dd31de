/*
 * Drives a trip computer display from the telemetry service. Each frame, CheckValues compares the
 * odometer, autonomy, distance, average velocity, travel time and the two speed flags against
 * cached copies and refreshes only the values that changed. A text is shown when the engine runs,
 * during the initial animation, or with key 0 and the engine off, and is shut off otherwise. The
 * two fuel consumption texts are refreshed by repeating coroutines while the engine runs or the
 * initial animation plays. CheckCoroutines stops every coroutine of this component when a text is
 * shut off.
 */
using TellaDor.Services.Telemetry;
using System.Collections.Generic;
using TellaDor.Services;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /*
     * Class to control the Driver Dispay component
     */
    public class HCOM_PI_DriverDisplay : GenericPanelHandlerPI
    {
        private HDES_TP_DriverDisplay _descriptor;
        private DriverDisplay _driverDisplay;
        private float _odometer;
        private float _autonomy;
        private float _distanceTraveled;
        private float _averageVelocity;
        private float _timeTravelInSeconds;
        /// <summary>
        /// Speed flags come from telemetry as floats, where any non-zero value counts as true. The
        /// mean-speed flag gates the autonomy text, and the speed flag gates the current
        /// consumption loop.
        /// </summary>
        private bool _sufficientMeanSpeed;
        private bool _sufficientSpeed;
        /// <summary>
        /// An autonomy above this limit is shown through SetEmptyAutonomyText instead of as a
        /// number.
        /// </summary>
        const float VISUAL_LIMIT_AUTONOMY = 999;
        const float DEFAULT_ZERO = 0.0f;
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_TP_DriverDisplay)descriptor;
            _driverDisplay = new DriverDisplay();
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void DisplayIndicators(bool state)
        {
            SetDatabusValues(state);
        }

        /// <summary>
        /// During the initial animation, only the brand logo is toggled when one exists; otherwise
        /// all values are pushed as in DisplayIndicators.
        /// </summary>
        protected override void ForceDisplayIndicators(bool state)
        {
            if (ObjectUtil.IsNotNull(_descriptor.BrandLogo) && IsInitialAnimation)
            {
                SetActive(_descriptor.BrandLogo, state);
            }
            else
                SetDatabusValues(state);
        }

        /// <summary>
        /// Pushes current telemetry (0 when absent) into every text directly and then restarts both
        /// consumption readouts. It does not update the cached values that CheckValues compares
        /// against, and state affects only the logo.
        /// </summary>
        private void SetDatabusValues(bool state)
        {
            if (ObjectUtil.IsNotNull(_descriptor.BrandLogo))
                SetActive(_descriptor.BrandLogo, state);
            OnOdometer(this.GetValue<float>(TelemetryId.Odometer, DEFAULT_ZERO));
            OnAutonomy(this.GetValue<float>(TelemetryId.Autonomy, DEFAULT_ZERO));
            OnDistanceTraveled(this.GetValue<float>(TelemetryId.DistanceTraveled, DEFAULT_ZERO));
            OnAverageVelocity(this.GetValue<float>(TelemetryId.AverageVelocity, DEFAULT_ZERO));
            OnTimeTravelInSeconds(this.GetValue<float>(TelemetryId.TimeTravelInSeconds, DEFAULT_ZERO));
            SetFuelConsumption();
            SetAverageFuelConsumption();
        }

        /// <summary>
        /// Uses the same visibility rule as the autonomy and time texts. When the rule fails,
        /// running consumption coroutines are stopped before the text is blanked.
        /// </summary>
        private void SetTextValue(Text text, float value)
        {
            if (ObjectUtil.IsNull(text)) return;
            if (IsEngineRunning || IsInitialAnimation || (KeyState == 0 && !IsEngineRunning))
                _driverDisplay.SetKilometersTextValue(text, value);
            else
            {
                CheckCoroutines();
                _driverDisplay.ShutOffDisplay(text);
            }
                
        }

        private void SetTimeTextValue(Text text, float value)
        {
            if (ObjectUtil.IsNull(text)) return;
            if (IsEngineRunning || IsInitialAnimation || (KeyState == 0 && !IsEngineRunning))
                _driverDisplay.SetTimeTextValue(text, value);
            else
            {
                CheckCoroutines();
                _driverDisplay.ShutOffDisplay(text);
            }
        }

        private void OnOdometer(float data)
        {
            if (ObjectUtil.IsNotNull(_descriptor.OdometerText))
                SetTextValue(_descriptor.OdometerText, data);
        }

        /// <summary>
        /// Autonomy shows only once the mean-speed flag is set. Above 999 it shows the empty
        /// autonomy text; otherwise it shows a number through SetTextValue. With the flag off, the
        /// text is blanked whatever the engine state.
        /// </summary>
        private void OnAutonomy(float autonomy)
        {
            if (ObjectUtil.IsNull(_descriptor.AutonomyText)) return;
            if (_sufficientMeanSpeed)
            {   
                if (autonomy > VISUAL_LIMIT_AUTONOMY)
                {
                    if (IsEngineRunning || IsInitialAnimation || (KeyState == 0 && !IsEngineRunning))
                        _driverDisplay.SetEmptyAutonomyText(_descriptor.AutonomyText);
                    else
                        _driverDisplay.ShutOffDisplay(_descriptor.AutonomyText);
                }
                else
                    SetTextValue(_descriptor.AutonomyText, autonomy);
            }
            else
            {
                _driverDisplay.ShutOffDisplay(_descriptor.AutonomyText);
            }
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

        /// <summary>
        /// Handle of the current consumption refresh loop, kept so the loop can be stopped when
        /// speed is no longer sufficient.
        /// </summary>
        private IEnumerator<float> _fuelCoroutine = null;

        /// <summary>
        /// Rewrites the text with the latest consumption every given number of seconds. The loop
        /// ends by itself once the engine is not running and the initial animation is not playing.
        /// </summary>
        private IEnumerator<float> SetFuelCoroutine(float seconds)
        {
            while (IsEngineRunning || IsInitialAnimation)
            {
                float fuelConsumption = this.GetValue<float>(TelemetryId.FuelConsumption, DEFAULT_ZERO);
                _driverDisplay.SetFuelTextValue(_descriptor.CurrentFuelConsumptionText, fuelConsumption);
                yield return CoroutineUtils.WaitForSeconds(seconds);
            }
        }

        /// <summary>
        /// With sufficient speed, a refresh loop is started that runs every second. Without it, the
        /// stored loop is stopped and the no-check text is shown.
        /// </summary>
        private void SetFuelConsumption()
        {
            if (ObjectUtil.IsNull(_descriptor.CurrentFuelConsumptionText)) return;
            if (IsEngineRunning || IsInitialAnimation)
            {
                if (_sufficientSpeed)
                    _fuelCoroutine = coroutineService.StartCoroutine(this, SetFuelCoroutine(1));
                else
                {
                    coroutineService.StopCoroutine(this, _fuelCoroutine);
                    _driverDisplay.SetNoCheckFuelText(_descriptor.CurrentFuelConsumptionText);
                }
            }
            else
                _driverDisplay.ShutOffDisplay(_descriptor.CurrentFuelConsumptionText);
        }

        /// <summary>
        /// Stores the new flag before refreshing so that SetFuelConsumption sees it; the average
        /// consumption loop is restarted as well.
        /// </summary>
        private void OnSufficientSpeed(bool data)
        {
            _sufficientSpeed = data;
            if (ObjectUtil.IsNotNull(_descriptor.CurrentFuelConsumptionText)) SetFuelConsumption();
            if (ObjectUtil.IsNotNull(_descriptor.AverageFuelConsumptionText)) SetAverageFuelConsumption();
        }

        private IEnumerator<float> _avgFuelCoroutine = null;

        /// <summary>
        /// Shows the average consumption when it is positive and the no-check text when it is zero
        /// or missing, repeating at the given interval, which SetAverageFuelConsumption sets to 5
        /// seconds.
        /// </summary>
        private IEnumerator<float> SetAvgFuelCoroutine(float seconds)
        {
            while(IsEngineRunning || IsInitialAnimation)
            {
                if (this.GetValue<float>(TelemetryId.AverageFuelConsumption, DEFAULT_ZERO) > 0)
                {
                    float averageFuelConsumption = this.GetValue<float>(TelemetryId.AverageFuelConsumption, DEFAULT_ZERO);
                    _driverDisplay.SetFuelTextValue(_descriptor.AverageFuelConsumptionText, averageFuelConsumption);
                }
                else
                    _driverDisplay.SetNoCheckFuelText(_descriptor.AverageFuelConsumptionText);
                yield return CoroutineUtils.WaitForSeconds(seconds);
            }
        }

        private void SetAverageFuelConsumption()
        {
            if (ObjectUtil.IsNull(_descriptor.AverageFuelConsumptionText)) return;
            if (IsEngineRunning || IsInitialAnimation)
                _avgFuelCoroutine = coroutineService.StartCoroutine(this, SetAvgFuelCoroutine(5));
            else
                _driverDisplay.ShutOffDisplay(_descriptor.AverageFuelConsumptionText);
        }

        /// <summary>
        /// Only caches the flag; the autonomy text uses it the next time the autonomy value changes
        /// or SetDatabusValues runs.
        /// </summary>
        private void OnSufficientMeanSpeed(bool data)
        {
            _sufficientMeanSpeed = data;
        }

        /// <summary>
        /// When either handle is set, every coroutine of this component is stopped, not just the
        /// fuel loops. Afterwards only _fuelCoroutine is cleared.
        /// </summary>
        public void CheckCoroutines()
        {
            if (ObjectUtil.IsNotNull(_fuelCoroutine) || ObjectUtil.IsNotNull(_avgFuelCoroutine))
            {
                coroutineService.StopAllCoroutines(this);
                _fuelCoroutine = null;
            }
            
        }

        /// <summary>
        /// Each reading is forwarded only when TryGetValue succeeds and the value differs from the
        /// cached copy, so a missing value keeps the last displayed text.
        /// </summary>
        private void CheckValues()
        {
            if (_telemetryService.TryGetValue(TelemetryId.Odometer, out float odometer))
            {
                if (odometer != _odometer)
                {
                    _odometer = odometer;
                    OnOdometer(odometer);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.Autonomy, out float autonomy))
            {
                if (autonomy != _autonomy)
                {
                    _autonomy = autonomy;
                    OnAutonomy(autonomy);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.DistanceTraveled, out float distanceTraveled))
            {
                if (distanceTraveled != _distanceTraveled)
                {
                    _distanceTraveled = distanceTraveled;
                    OnDistanceTraveled(distanceTraveled);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.AverageVelocity, out float averageVelocity))
            {
                if (averageVelocity != _averageVelocity)
                {
                    _averageVelocity = averageVelocity;
                    OnAverageVelocity(averageVelocity);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.TimeTravelInSeconds, out float timeTravelInSeconds))
            {
                if (timeTravelInSeconds != _timeTravelInSeconds)
                {
                    _timeTravelInSeconds = timeTravelInSeconds;
                    OnTimeTravelInSeconds(timeTravelInSeconds);
                }
            }
            // The speed flags are stored by OnSufficientSpeed and OnSufficientMeanSpeed, so the
            // comparison is against the last forwarded state.
            if (_telemetryService.TryGetValue(TelemetryId.SufficientSpeed, out float sufficientSpeed))
            {
                bool sufficientSpeedValue = sufficientSpeed == 0 ? false : true;
                if (sufficientSpeedValue != _sufficientSpeed)
                {
                    OnSufficientSpeed(sufficientSpeedValue);
                }
            }
            if (_telemetryService.TryGetValue(TelemetryId.SufficientMeanSpeed, out float sufficientMeanSpeed))
            {
                bool sufficientMeanSpeedValue = sufficientMeanSpeed == 0 ? false : true;

                if (sufficientMeanSpeedValue != _sufficientMeanSpeed)
                {
                    OnSufficientMeanSpeed(sufficientMeanSpeedValue);
                }
            }
        }

        protected override void Update()
        {
            base.Update();
            CheckValues();
        }
    }
}
