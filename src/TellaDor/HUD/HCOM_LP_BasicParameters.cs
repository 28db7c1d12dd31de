/*
 * Drives a panel that shows speed, fork height and travel time as lit digit images, and fuel,
 * engine temperature and battery as bars. Bus changes for velocity, travel time, fuel and
 * temperature reach handlers that store the value and redraw. Fork height is polled on each
 * physics step once the vehicle-ready callback has supplied the fork. Every draw passes the same
 * gate: the engine is running, the ignition-key flag is set, or the key state is 0 with the engine
 * off. When the gate fails, bars are drawn at 0 and digits go dark. An ignition value of 0 with
 * the engine off runs a timed animation that first forces full bars, then redraws from bus values.
 */
namespace TellaDor.HUD
{
    using System;
    using System.Collections.Generic;
    using UnityEngine.UI;
    using TellaDor.Services;
    using VehicleDynamics;

    public class HCOM_LP_BasicParameters : GenericPanelHandler
    {
        /// <summary>
        /// Last speed drawn. Only a value whose id is Velocity replaces it, and both indicator
        /// refreshes reset it to 0.
        /// </summary>
        private float _velocity;
        private float _fuelFill;
        private float _engineTemperature;
        private float _timeTravel;
        /// <summary>
        /// _isIgnitionKey opens the display gate on its own. ForceDisplayIndicators(true) sets it
        /// at the start of the start-up animation, and DisplayIndicators clears it when the wait
        /// ends.
        /// </summary>
        private bool _isEngineRunning, _isIgnitionKey;
        /// <summary>
        /// Last IgnitionKey value, as an int. It starts at 0, so before any key value arrives the
        /// gate is open while the engine is off.
        /// </summary>
        private int _keyState;
        /// <summary>
        /// Null until the vehicle-ready callback runs; SetForkHeigh draws nothing while it is null.
        /// </summary>
        private ForkliftAnimationHandler _fork;
        protected HDES_LP_BasicParameters _descBasicParameters;

        /// <summary>
        /// _descBasicParameters is assigned first because every override below reads it.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descBasicParameters = GetComponent<HDES_LP_BasicParameters>();
            base.InitializeComponent(screen, descriptor);
            iac.SubscribeVehicleReady(HandleOnVehicleReady);
        }

        private void HandleOnVehicleReady()
        {
            // The main vehicle must be a UserVehicleForklift, or this explicit cast throws
            // InvalidCastException and _fork stays null.
            _fork = ((TellaDor.Vehicles.UserVehicleForklift)iac.MainVehicle).forkliftAnimationHandler;
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            // There is no BatteryLevel subscription. The battery bar is drawn only by the two
            // indicator refreshes, with a fixed 0.75 or with 0 or 1.
            databus.SubscribeOnChangeValue(DataBusKey.TimeTravelInSeconds, SetTimeTravel);
            databus.SubscribeOnChangeValue(DataBusKey.Velocity, SetVelocity);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
            databus.SubscribeOnChangeValue(DataBusKey.EngineTemperature, DrawEngineTemperatureBar); 
        }

        private void DrawBatteryStatusBar(DataBusObject dataBusObject)
        {
            // This is the shared gate. Example: with key state -1, the engine off and no animation
            // running, all three terms fail, so the bar is drawn at 0 under the same id.
            if (_isEngineRunning || _isIgnitionKey || (_keyState == 0 && !_isEngineRunning))
                DrawBar(dataBusObject, _descBasicParameters.BatteryStatus);
            else
                DrawBar(new DataBusObject(dataBusObject.Id, 0.0f), _descBasicParameters.BatteryStatus);
        }

        private void DrawEngineTemperatureBar(DataBusObject dataBusObject)
        {
            if (_isEngineRunning || _isIgnitionKey || (_keyState == 0 && !_isEngineRunning))
                DrawBar(dataBusObject, _descBasicParameters.WaterTemperature); 
            else
                DrawBar(new DataBusObject(dataBusObject.Id, 0.0f), _descBasicParameters.WaterTemperature);
        }

        private void DrawFuelBar(DataBusObject dataBusObject)
        {
            if (_isEngineRunning || _isIgnitionKey || (_keyState == 0 && !_isEngineRunning))
                DrawBar(dataBusObject, _descBasicParameters.Fuel);
            else
                DrawBar(new DataBusObject(dataBusObject.Id, 0.0f), _descBasicParameters.Fuel);
        }

        protected override void UnsubscribeToBus()
        {
            // Mirrors SubscribeToBus key for key and handler for handler, so no handler stays
            // attached to the bus.
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.TimeTravelInSeconds, SetTimeTravel);
            databus.UnsubscribeOnChangeValue(DataBusKey.Velocity, SetVelocity);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineTemperature, DrawEngineTemperatureBar);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // If _keyState is still 0 here, IsEngineRunning(false) takes the DisplayIndicators
            // path. The following ForceDisplayIndicators(false) then empties the fuel, temperature
            // and battery bars, while the key-state-0 term keeps the speed digits showing 000.
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            // The bus value is unboxed as an int, so IgnitionKey must carry an int. A value of 0
            // with the engine off starts the animation and -1 blanks the panel; any other value
            // only changes the gate.
            _keyState = (int) dataBusObject.Value;
            if (_keyState == 0 && !_isEngineRunning)
            {
                // The handle is not stored here, so a later -1 does not stop this run before its
                // DisplayIndicators call.
                coroutineService.StartCoroutine(this, InitialAnimation(InitialAnimationSeconds));
            }
            else if (_keyState == -1)
            {
                ForceDisplayIndicators(false);
            }
        }

        private IEnumerator<float> InitialAnimation(float seconds)
        {
            ForceDisplayIndicators(true);
            // Yielding the wait suspends the run for the given seconds. DisplayIndicators then
            // clears _isIgnitionKey and redraws from the bus.
            yield return CoroutineUtils.WaitForSeconds(seconds);
            DisplayIndicators(false);
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            // The bus value is unboxed as a bool. Key state -1 with the engine stopped forces the
            // panel off; every other combination redraws from the bus, and the gate then decides
            // what shows.
            _isEngineRunning = (bool) dataBusObject.Value;
            if (_keyState == -1 && !_isEngineRunning)
                ForceDisplayIndicators(false);
            else
                DisplayIndicators(false);
        }

        /// <summary>
        /// Fuel and temperature come from the bus with 0 as the fallback, and the battery is drawn
        /// at a fixed 0.75.
        /// </summary>
        private void DisplayIndicators(bool state)
        {
            _isIgnitionKey = false;
            _velocity = 0;
            // SetVelocity only takes a value whose id is Velocity. Here it draws _velocity, just
            // set to 0, so speed reads 0 until the next Velocity change.
            SetVelocity(new DataBusObject(DataBusKey.AverageVelocity,
                GetValue(DataBusKey.AverageVelocity, _velocity)));
            DrawFuelBar(new DataBusObject(DataBusKey.FillRate, GetValue<float>(DataBusKey.FillRate, 0)));
            DrawEngineTemperatureBar(
                new DataBusObject(DataBusKey.EngineTemperature,
                    GetValue<float>(DataBusKey.EngineTemperature, 0)));
            _timeTravel = 0;
            // This id matches, so the travel time from the bus is redrawn, with 0 passed as the
            // fallback.
            SetTimeTravel(new DataBusObject(DataBusKey.TimeTravelInSeconds,
                GetValue(DataBusKey.TimeTravelInSeconds, _timeTravel)));
            DrawBatteryStatusBar(new DataBusObject(DataBusKey.BatteryLevel, 0.75f));
        }

        private void ForceDisplayIndicators(bool state)
        {
            _isIgnitionKey = state;
            _velocity = 0;
            SetVelocity(new DataBusObject(DataBusKey.AverageVelocity,
                GetValue(DataBusKey.AverageVelocity, _velocity)));
            // The fuel and temperature bars go straight to DrawBar and skip the gate: full at 1
            // when state is true, empty at 0 when false. The battery still passes the gate, which
            // state true opens through _isIgnitionKey.
            DrawBar(new DataBusObject(DataBusKey.FillRate, state ? 1f : 0f),
                _descBasicParameters.Fuel);
            DrawBar(
                new DataBusObject(DataBusKey.EngineTemperature,
                    state ? 1f : 0f),
                _descBasicParameters.WaterTemperature);
            _timeTravel = 0;
            SetTimeTravel(new DataBusObject(DataBusKey.TimeTravelInSeconds,
                GetValue(DataBusKey.TimeTravelInSeconds, _timeTravel)));
            DrawBatteryStatusBar(new DataBusObject(DataBusKey.BatteryLevel, state ? 1f : 0f));
        }

        private void SetVelocity(DataBusObject data)
        {
            // Any other id keeps the stored speed, so the refreshes can redraw without replacing
            // it.
            _velocity = data.Id.Equals(DataBusKey.Velocity) ? (float) data.Value : _velocity;
            SetKilometer(_descBasicParameters.Speed, _velocity);
        }

        private void SetForkHeigh()
        {
            // The height in centimetres goes through the same three-digit drawing as speed.
            if (_fork != null)
                SetKilometer(_descBasicParameters.Height, _fork.ForkHeightInCms);
        }

        private void SetKilometer(AbstractHComponentDescriptor.LedKilometer ledKilometer, float kilometer)
        {
            if (_isEngineRunning || _isIgnitionKey || (_keyState == 0 && !_isEngineRunning))
            {
                // Splits the truncated absolute value into three digits. In each group, only the
                // image whose index equals that digit is lit. Example: 137.8 becomes 137, giving
                // units 7, tens 3 and hundreds 1. 1234 shows 234, because higher digits are
                // dropped, and -42.6 shows 042. A group shorter than its digit lights nothing.
                var unitsDigit = Math.Abs((int) kilometer) % 10;
                var higherPart = Math.Abs((int) kilometer) / 10;
                var tensDigit = Math.Abs(higherPart) % 10;
                higherPart = Math.Abs(higherPart) / 10;
                var hundredsDigit = Math.Abs(higherPart) % 10;

                // KilometerUnit is optional and lights only for values above 0. The three digit
                // arrays are not null-checked, so they must be assigned.
                if (ledKilometer.KilometerUnit != null) SetActive(ledKilometer.KilometerUnit, kilometer > 0);
                for (var index = 0; index < ledKilometer.NumbersHundred.Length; index++)
                {
                    SetActive(ledKilometer.NumbersHundred[index], index == hundredsDigit);
                }

                for (var index = 0; index < ledKilometer.NumbersTen.Length; index++)
                {
                    SetActive(ledKilometer.NumbersTen[index], index == tensDigit);
                }

                for (var index = 0; index < ledKilometer.NumbersUnit.Length; index++)
                {
                    SetActive(ledKilometer.NumbersUnit[index], index == unitsDigit);
                }
            }
            else
            {
                // Gate closed: every image is turned off, so the display is blank rather than
                // showing 000.
                ShutOffKilometer(ledKilometer);
            }
        }

        private void ShutOffKilometer(AbstractHComponentDescriptor.LedKilometer ledKilometer)
        {
            if (ledKilometer.KilometerUnit != null) SetActive(ledKilometer.KilometerUnit, false);
            foreach (var image in ledKilometer.NumbersHundred)
            {
                SetActive(image, false);
            }

            foreach (var image in ledKilometer.NumbersTen)
            {
                SetActive(image, false);
            }

            foreach (var image in ledKilometer.NumbersUnit)
            {
                SetActive(image, false);
            }
        }

        private void SetTimeTravel(DataBusObject data)
        {
            // Only a TimeTravelInSeconds id replaces the stored time; any other id redraws the
            // stored one.
            _timeTravel = data.Id.Equals(DataBusKey.TimeTravelInSeconds) ? (float) data.Value : _timeTravel;
            SetTimeTravel(_timeTravel);
        }

        private void SetTimeTravel(float timeInSeconds)
        {
            string hoursUnit, hoursTen, minutesUnit;
            string tensSeconds = string.Empty;

            if (_isEngineRunning || _isIgnitionKey || (_keyState == 0 && !_isEngineRunning))
            {
                // TimeUtils fills four sprite-name strings for the time. Each group below lights
                // the image whose index, as text, equals the string it is compared with. A string
                // that is not a single digit within the group's length lights nothing in that
                // group.
                TimeUtils.GetSpritesNameForTime(timeInSeconds, out hoursUnit, out hoursTen, out minutesUnit,
                    out tensSeconds,
                    "");
                // Every array and element is null-checked, so a descriptor may leave any group or
                // slot unassigned.
                if (ObjectUtil.IsNotNull(_descBasicParameters.TimeTravel.MinuteSecondPoints))
                    SetActive(_descBasicParameters.TimeTravel.MinuteSecondPoints, true);
                if (ObjectUtil.IsNotNull(_descBasicParameters.TimeTravel.NumbersUnitMinute))
                {
                    for (var index = 0; index < _descBasicParameters.TimeTravel.NumbersUnitMinute.Length; index++)
                    {
                        if (ObjectUtil.IsNotNull(_descBasicParameters.TimeTravel.NumbersUnitMinute[index]))
                            SetActive(_descBasicParameters.TimeTravel.NumbersUnitMinute[index],
                                index.ToString() == hoursTen);
                    }
                }

                if (ObjectUtil.IsNotNull(_descBasicParameters.TimeTravel.NumbersTenMinute))
                {
                    for (var index = 0; index < _descBasicParameters.TimeTravel.NumbersTenMinute.Length; index++)
                    {
                        if (ObjectUtil.IsNotNull(_descBasicParameters.TimeTravel.NumbersTenMinute[index]))
                            SetActive(_descBasicParameters.TimeTravel.NumbersTenMinute[index],
                                index.ToString() == hoursUnit);
                    }
                }

                if (ObjectUtil.IsNotNull(_descBasicParameters.TimeTravel.NumbersUnitSecond))
                {
                    for (var index = 0; index < _descBasicParameters.TimeTravel.NumbersUnitSecond.Length; index++)
                    {
                        if (ObjectUtil.IsNotNull(_descBasicParameters.TimeTravel.NumbersUnitSecond[index]))
                            SetActive(_descBasicParameters.TimeTravel.NumbersUnitSecond[index],
                                index.ToString() == tensSeconds);
                    }
                }

                if (ObjectUtil.IsNotNull(_descBasicParameters.TimeTravel.NumbersTenSecond))
                {
                    for (var index = 0; index < _descBasicParameters.TimeTravel.NumbersTenSecond.Length; index++)
                    {
                        if (ObjectUtil.IsNotNull(_descBasicParameters.TimeTravel.NumbersTenSecond[index]))
                            SetActive(_descBasicParameters.TimeTravel.NumbersTenSecond[index],
                                index.ToString() == minutesUnit);
                    }
                }
            }
            else
            {
                // Gate closed: the separator and every digit image are turned off.
                if (ObjectUtil.IsNotNull(_descBasicParameters.TimeTravel.MinuteSecondPoints))
                    SetActive(_descBasicParameters.TimeTravel.MinuteSecondPoints, false);
                if (ObjectUtil.IsNotNull(_descBasicParameters.TimeTravel.NumbersUnitMinute))
                {
                    foreach (var image in _descBasicParameters.TimeTravel.NumbersUnitMinute)
                    {
                        if (ObjectUtil.IsNotNull(image))
                            SetActive(image, false);
                    }
                }

                if (ObjectUtil.IsNotNull(_descBasicParameters.TimeTravel.NumbersTenMinute))
                {
                    foreach (var image in _descBasicParameters.TimeTravel.NumbersTenMinute)
                    {
                        if (ObjectUtil.IsNotNull(image))
                            SetActive(image, false);
                    }
                }

                if (ObjectUtil.IsNotNull(_descBasicParameters.TimeTravel.NumbersUnitSecond))
                {
                    foreach (var image in _descBasicParameters.TimeTravel.NumbersUnitSecond)
                    {
                        if (ObjectUtil.IsNotNull(image))
                            SetActive(image, false);
                    }
                }

                if (ObjectUtil.IsNotNull(_descBasicParameters.TimeTravel.NumbersTenSecond))
                {
                    foreach (var image in _descBasicParameters.TimeTravel.NumbersTenSecond)
                    {
                        if (ObjectUtil.IsNotNull(image))
                            SetActive(image, false);
                    }
                }
            }
        }

        /// <summary>
        /// Unity calls this on each physics step. Fork height has no bus subscription here, so it
        /// is polled instead.
        /// </summary>
        private void FixedUpdate()
        {
            SetForkHeigh();
        }
    }
}
