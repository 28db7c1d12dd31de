/*
 * Runs the automatic inflation panel. Bus notifications about pressure mode, load, stand-by, speed
 * and burst become calls on an AutomaticInflationHandler, and coroutines make the lamps blink.
 * Most handlers act only while the engine runs, and load and stand-by also need the system
 * switched on, which isOn tracks. Speed and burst values are cached in fields that long-running
 * coroutines poll, and the isSpeedLedOn, isBurstLedOn and isSpeedLedOnBurst flags stop a second
 * copy of the same loop from starting. ResetSpeedandBurstLeds stops every coroutine and clears
 * those flags.
 */
using System.Collections;
using TellaDor.Services;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HCOM_LMVAutomaticInflation : GenericPanelHandler
    {
        private HDES_LMVAutomaticInflation _descriptor;
        private AutomaticInflationHandler _automaticInflationHandler;
        /// <summary>
        /// Blink counter for SelectPressure. It is a field and so is shared, which means a new
        /// pressure choice resets the count of any blink still running.
        /// </summary>
        private int pressureCount;
        private bool
            isOn,
            isSpeedLedOn,
            isBurstLedOn,
            isSpeedLedOnBurst;
        private float
            inflationSpeed,
            inflationBurst;
        /// <summary>
        /// Initialized becomes true at once if the service is ready, otherwise on its first ready
        /// event.
        /// </summary>
        public override void InitializeComponent (IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent (screen, descriptor);
            _descriptor = (HDES_LMVAutomaticInflation) descriptor;
            _automaticInflationHandler = new AutomaticInflationHandler (_descriptor);
            if (((IService) iac).IsServiceReady)
                Initialized = true;
            else
                ((IService) iac).OnServiceReady += VehicleServiceOnServiceReady;
        }

        /// <summary>
        /// Unsubscribes itself first, so the ready event sets Initialized only once.
        /// </summary>
        private void VehicleServiceOnServiceReady (IService service)
        {
            ((IService) iac).OnServiceReady -= VehicleServiceOnServiceReady;
            Initialized = true;
        }

        protected override void SubscribeToBus ()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue (DataBusKey.InflationRoad, OnInflationRoad);
            databus.SubscribeOnChangeValue (DataBusKey.InflationTrail, OnInflationTrail);
            databus.SubscribeOnChangeValue (DataBusKey.InflationSand, OnInflationSand);
            databus.SubscribeOnChangeValue (DataBusKey.InflationCritic, OnInflationCritic);
            databus.SubscribeOnChangeValue (DataBusKey.InflationOn, OnInflationOn);
            databus.SubscribeOnChangeValue (DataBusKey.InflationLoad, OnInflationLoad);
            databus.SubscribeOnChangeValue (DataBusKey.InflationStandBy, OnStandBy);
            databus.SubscribeOnChangeValue (DataBusKey.InflationBurst, OnBurst);
            databus.SubscribeOnChangeValue (DataBusKey.InflationSpeed, OnSpeed);
        }

        protected override void UnsubscribeToBus ()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue (DataBusKey.InflationRoad, OnInflationRoad);
            databus.UnsubscribeOnChangeValue (DataBusKey.InflationTrail, OnInflationTrail);
            databus.UnsubscribeOnChangeValue (DataBusKey.InflationSand, OnInflationSand);
            databus.UnsubscribeOnChangeValue (DataBusKey.InflationCritic, OnInflationCritic);
            databus.UnsubscribeOnChangeValue (DataBusKey.InflationOn, OnInflationOn);
            databus.UnsubscribeOnChangeValue (DataBusKey.InflationLoad, OnInflationLoad);
            databus.UnsubscribeOnChangeValue (DataBusKey.InflationStandBy, OnStandBy);
            databus.UnsubscribeOnChangeValue (DataBusKey.InflationBurst, OnBurst);
            databus.UnsubscribeOnChangeValue (DataBusKey.InflationSpeed, OnSpeed);
        }

        /// <summary>
        /// Key state 0 with the engine stopped lights every lamp as a two-second lamp test; -1
        /// clears the LEDs and lamps; any other state changes nothing.
        /// </summary>
        protected override void OnIgnitionKey (DataBusObject dataBusObject)
        {
            KeyState = (int) dataBusObject.Value;
            if (KeyState == 0 && !IsEngineRunning)
            {
                _automaticInflationHandler.LightsOnIgnition();
                // Invoke looks the method up by name, so nameof keeps the call tied to
                // TurnOffLights.
                Invoke (nameof (TurnOffLights), 2f);
            }
            else
            {
                if (KeyState != -1)
                    return;
                ResetSpeedandBurstLeds();
                _automaticInflationHandler.LightsOffIgnition();
            }
        }

        private void TurnOffLights ()
        {
            _automaticInflationHandler.LightsOffIgnition();
        }

        private void OnInflationOn (DataBusObject dataBusObject)
        {
            // Stored even with the engine stopped, so the later load, stand-by, speed and burst
            // handlers see the latest switch state.
            isOn = (bool) dataBusObject.Value;
            if (!IsEngineRunning)
                return;
            if (isOn)
            {
                // Restores the last choices, then resumes the burst warning from the cached value;
                // the speed LED waits for the next speed update.
                _automaticInflationHandler.SetInitialValues();
                SetBurstLedState();
            }
            else
            {
                ResetSpeedandBurstLeds();
                _automaticInflationHandler.LightsOffIgnition();
            }
        }

        private void ResetSpeedandBurstLeds ()
        {
            // StopAllCoroutines also ends any pressure blink. The flags are cleared by hand
            // because stopped coroutines never reach their own cleanup lines, and a flag left true
            // would block every later warning.
            StopAllCoroutines();
            isSpeedLedOn = false;
            isSpeedLedOnBurst = false;
            isBurstLedOn = false;
            _automaticInflationHandler.SpeedLedOn (false);
            _automaticInflationHandler.BurstLedOn (false);
        }

        private void OnInflationRoad (DataBusObject dataBusObject)
        {
            // Only a true value selects a mode, so a false notification leaves the current lamp
            // alone. Pressure notifications do not check isOn.
            if (!IsEngineRunning || !(bool) dataBusObject.Value)
                return;
            // All four lamps go dark before the new choice is recorded, and SelectPressure then
            // blinks the new lamp.
            _automaticInflationHandler.AllPressuresOff();
            _automaticInflationHandler.ChangePressure (0.0f);
            StartCoroutine (SelectPressure());
        }

        private void OnInflationTrail (DataBusObject dataBusObject)
        {
            if (!IsEngineRunning || !(bool) dataBusObject.Value)
                return;
            _automaticInflationHandler.AllPressuresOff();
            _automaticInflationHandler.ChangePressure (1f);
            StartCoroutine (SelectPressure());
        }

        private void OnInflationSand (DataBusObject dataBusObject)
        {
            if (!IsEngineRunning || !(bool) dataBusObject.Value)
                return;
            _automaticInflationHandler.AllPressuresOff();
            _automaticInflationHandler.ChangePressure (2f);
            StartCoroutine (SelectPressure());
        }

        private void OnInflationCritic (DataBusObject dataBusObject)
        {
            if (!IsEngineRunning || !(bool) dataBusObject.Value)
                return;
            _automaticInflationHandler.AllPressuresOff();
            _automaticInflationHandler.ChangePressure (3f);
            StartCoroutine (SelectPressure());
        }

        /// <summary>
        /// Load and stand-by changes need both the running engine and isOn.
        /// </summary>
        private void OnInflationLoad (DataBusObject dataBusObject)
        {
            if (!IsEngineRunning || !isOn)
                return;
            _automaticInflationHandler.ChangeInflationLoad ((bool) dataBusObject.Value);
        }

        private void OnStandBy (DataBusObject dataBusObject)
        {
            if (!IsEngineRunning || !isOn)
                return;
            _automaticInflationHandler.ChangeStandBy ((bool) dataBusObject.Value);
        }

        private void OnSpeed (DataBusObject dataBusObject)
        {
            // Cached before any check, so a running SpeedLedWarningOn sees the new value on its
            // next pass.
            inflationSpeed = (float) dataBusObject.Value;
            if (!isOn)
                return;
            // A loop that is already running picks up the new speed itself; a speed of 0 or less
            // starts nothing.
            if (isSpeedLedOn || inflationSpeed <= 0.0)
                return;
            StartCoroutine (SpeedLedWarningOn());
        }

        private void OnBurst (DataBusObject dataBusObject)
        {
            inflationBurst = (float) dataBusObject.Value;
            if (!isOn)
                return;
            SetBurstLedState();
        }

        private void SetBurstLedState ()
        {
            // Any non-zero burst starts the loop, but a negative one ends it at once, since the
            // loop needs a positive value.
            if (isBurstLedOn || inflationBurst == 0.0)
                return;
            StartCoroutine (BurstLedWarningOn());
        }

        /// <summary>
        /// Four on/off cycles of 0.2 s each, 1.6 s in all, after which the lamp stays on.
        /// </summary>
        private IEnumerator SelectPressure ()
        {
            pressureCount = 0;
            while (pressureCount < 4)
            {
                _automaticInflationHandler.PressureSelectedOn();
                yield return new WaitForSeconds (0.2f);
                _automaticInflationHandler.PressureSelectedOff();
                yield return new WaitForSeconds (0.2f);
                ++pressureCount;
            }

            _automaticInflationHandler.PressureSelectedOn();
        }

        private IEnumerator SpeedLedWarningOn ()
        {
            isSpeedLedOn = true;
            // Speed 1 blinks, speed 2 is steady, and the loop ends when speed is 0 or a blowout
            // (burst 2) takes over the LED. Any other speed value waits a frame and checks the
            // values again.
            while (inflationBurst != 2.0 && inflationSpeed != 0.0)
            {
                if (inflationSpeed == 1.0)
                {
                    _automaticInflationHandler.SpeedLedOn (true);
                    yield return new WaitForSeconds (0.2f);
                    _automaticInflationHandler.SpeedLedOn (false);
                    yield return new WaitForSeconds (0.2f);
                }
                else if (inflationSpeed == 2.0)
                {
                    _automaticInflationHandler.SpeedLedOn (true);
                    yield return 0;
                }
                else
                    yield return 0;
            }

            // Cleared here so OnSpeed can start a new loop later.
            isSpeedLedOn = false;
            _automaticInflationHandler.SpeedLedOn (false);
        }

        private IEnumerator BurstLedWarningOn ()
        {
            isBurstLedOn = true;
            // Burst 1 is a slow pulse, 1 s on and 3 s off, and burst 2 is steady. Other positive
            // values wait a frame and check again.
            while (inflationBurst > 0.0)
            {
                if (inflationBurst == 1.0)
                {
                    _automaticInflationHandler.BurstLedOn (true);
                    yield return new WaitForSeconds (1f);
                    _automaticInflationHandler.BurstLedOn (false);
                    yield return new WaitForSeconds (3f);
                }
                else if (inflationBurst == 2.0)
                {
                    // Runs every frame while burst is 2; isSpeedLedOnBurst stops this from
                    // starting a second blowout blink.
                    _automaticInflationHandler.BurstLedOn (true);
                    if (!isSpeedLedOnBurst)
                        StartCoroutine (SpeedLedWarningOnBlowout());
                    yield return 0;
                }
                else
                    yield return 0;
            }

            isBurstLedOn = false;
            _automaticInflationHandler.BurstLedOn (false);
        }

        /// <summary>
        /// While burst is 2 the speed LED pulses 1 s on and 3 s off; SpeedLedWarningOn leaves the
        /// LED to this loop because its own loop ends on burst 2.
        /// </summary>
        private IEnumerator SpeedLedWarningOnBlowout ()
        {
            isSpeedLedOnBurst = true;
            while (inflationBurst == 2.0)
            {
                _automaticInflationHandler.SpeedLedOn (true);
                yield return new WaitForSeconds (1f);
                _automaticInflationHandler.SpeedLedOn (false);
                yield return new WaitForSeconds (3f);
            }

            isSpeedLedOnBurst = false;
            // The LED goes off when burst leaves 2, and a new speed update is needed to start
            // SpeedLedWarningOn again.
            _automaticInflationHandler.SpeedLedOn (false);
        }
    }
}
