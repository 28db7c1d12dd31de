/*
 * Drives two instructor panel texts showing current and average fuel consumption. Each Update
 * reads the sufficient-speed flag from telemetry and refreshes both texts only when the flag
 * changes. With the engine running and speed sufficient, each text gets its own coroutine that
 * rewrites it from telemetry on a one-second wait. Otherwise the coroutine is stopped through its
 * stored handle and the text is cleared.
 */
using System.Collections.Generic;
using VehicleDynamics;
using TellaDor.Services;
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    public class HCOM_PI_ConsumptionText : GenericPanelHandlerPI
    {
        private HDES_PI_ConsumptionText _consumptionDescriptor;

        /// <summary>
        /// Starts false, so a first reading of 0 triggers nothing while a first reading of 1 starts
        /// both coroutines.
        /// </summary>
        private bool _sufficientSpeed;

        /// <summary>
        /// Handles returned by the coroutine service, kept so the insufficient-speed branch can
        /// stop the matching coroutine; each start overwrites the previous handle.
        /// </summary>
        private IEnumerator<float> _fuelCoroutine, _avgFuelCoroutine;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _consumptionDescriptor = (HDES_PI_ConsumptionText) descriptor;

            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }

        protected override void Update()
        {
            base.Update();

            float sufficientSpeedValue;
            
            if (_telemetryService.TryGetValue(TelemetryId.SufficientSpeed, out sufficientSpeedValue))
            {
                // Only exactly 1f counts as sufficient; 0, 0.5 or any other value is treated as
                // insufficient.
                var sufficientSpeed = sufficientSpeedValue == 1f;

                if (sufficientSpeed != _sufficientSpeed)
                {
                    OnSufficientSpeed(sufficientSpeed);
                }
            }
        }

        private void OnSufficientSpeed(bool data)
        {
            _sufficientSpeed = data;
            
            SetFuelConsumption();
            SetAverageFuelConsumption();
        }

        private void SetFuelConsumption()
        {
            // With the engine off the text is cleared in either speed state.
            if (IsEngineRunning)
            {
                if (_sufficientSpeed)
                {
                    _fuelCoroutine =
                        coroutineService?.StartCoroutine(this, SetFuelCoroutine(1));
                }
                else
                {
                    if(ObjectUtil.IsNotNull(_fuelCoroutine))
                        coroutineService?.StopCoroutine(this, _fuelCoroutine);
                    
                    _consumptionDescriptor.CurrentConsumptionText.text = string.Empty;
                    
                }
            }
            else
                _consumptionDescriptor.CurrentConsumptionText.text = string.Empty;
        }

        private IEnumerator<float> SetFuelCoroutine(float seconds)
        {
            // Equivalent to IsEngineRunning || KeyState == 0; once neither holds, the loop exits
            // and the coroutine ends.
            while (IsEngineRunning || (KeyState == 0 && !IsEngineRunning))
            {
                var fuelConsumption = this.GetValue<float>(TelemetryId.FuelConsumption);
                
                // "00.0" pads to two integer digits and keeps one decimal, e.g. 7.4 gives "07.4"
                // and 12.34 gives "12.3"; values of 100 or more keep all digits.
                _consumptionDescriptor.CurrentConsumptionText.text = $"{fuelConsumption:00.0}";
                
                // Both callers pass 1, so the text is refreshed on a one-second wait instead of
                // every frame.
                yield return CoroutineUtils.WaitForSeconds(seconds);
            }
        }

        private void SetAverageFuelConsumption()
        {
            if (IsEngineRunning)
            {
                if (_sufficientSpeed)
                {
                    _avgFuelCoroutine =
                        coroutineService.StartCoroutine(this, SetAvgFuelCoroutine(1));
                }
                else
                {
                    if(ObjectUtil.IsNotNull(_avgFuelCoroutine))
                        coroutineService?.StopCoroutine(this, _avgFuelCoroutine);
                    
                    // Clears the average text in the same cases that SetFuelConsumption clears the
                    // current one.
                    _consumptionDescriptor.AVGConsumptionText.text = string.Empty;
                }
            }
            else
                _consumptionDescriptor.AVGConsumptionText.text = string.Empty;
        }

        private IEnumerator<float> SetAvgFuelCoroutine(float seconds)
        {
            while (IsEngineRunning || (KeyState == 0 && !IsEngineRunning))
            {
                var averageFuelConsumption = this.GetValue<float>(TelemetryId.AverageFuelConsumption);
                
                _consumptionDescriptor.AVGConsumptionText.text = $"{averageFuelConsumption:00.0}";
                
                yield return CoroutineUtils.WaitForSeconds(seconds);
            }
        }
    }
}
