/*
 * Drives the automatic inflation panel from telemetry and hands all lamp work to an
 * AutomaticInflationHandler built from the descriptor. While the engine runs, CheckValues first
 * reads the on/off state. Only while that state is nonzero does it go on to read the pressure
 * selections, load, stand-by, speed warning and burst warning. Lamp blinking runs in coroutines
 * that loop on the shared inflationSpeed and inflationBurst fields, so later readings change a
 * running pattern without restarting it. Resetting stops every coroutine and returns the cached
 * readings to sentinels, so the next telemetry values are applied afresh.
 */
#region

using System.Collections;
using TellaDor.Services.Telemetry;
using UnityEngine;

#endregion

namespace TellaDor.HUD {
    public class HCOM_PI_LMVAutomaticInflation : GenericPanelHandlerPI {
        private HDES_LMVAutomaticInflation _descriptor;
        private AutomaticInflationHandler _automaticInflationHandler;
        int pressureCount;

        /// <summary>
        /// -1 means no reading yet, so the first real value differs and is applied; ResetReadings
        /// restores these.
        /// </summary>
        float currentPressure = -1;
        float loadValue = -1;
        float standByValue = -1;
        int inflationSpeed = -1;
        int inflationBurst = -1;
        float onValue;

        /// <summary>
        /// Each flag is set while its coroutine runs, so a second copy is not started; it is
        /// cleared when the coroutine ends or on reset.
        /// </summary>
        bool isSpeedLedOn;
        bool isBurstLedOn;
        bool isSpeedLedOnBurst;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor) {
            base.InitializeComponent(screen, descriptor);
            _descriptor = (HDES_LMVAutomaticInflation)descriptor;
            _automaticInflationHandler = new AutomaticInflationHandler(_descriptor);

            Initialized = true;
        }

        /// <summary>
        /// Key state 0 with the engine stopped lights the panel and, by method name, schedules
        /// TurnOffLights 2 seconds later. Key state -1 clears the LEDs and readings at once.
        /// </summary>
        protected override void OnIgnitionKey(int keyState) {
            KeyState = keyState;
            if (KeyState == 0 && !IsEngineRunning) {
                _automaticInflationHandler.LightsOnIgnition();
                Invoke("TurnOffLights", 2);
            } else if (KeyState == -1) {
                ResetSpeedandBurstLeds();
                _automaticInflationHandler.LightsOffIgnition();
                ResetReadings();
            }
        }

        void TurnOffLights() {
            ResetSpeedandBurstLeds();
            _automaticInflationHandler.LightsOffIgnition();
            ResetReadings();
        }

        void ResetReadings() {
            onValue = 0;
            currentPressure = -1;
            loadValue = -1;
            standByValue = -1;
        }

        /// <summary>
        /// StopAllCoroutines ends every coroutine on this component, including SelectPressure. The
        /// flags are cleared so the warnings can start again, and speed and burst go to -1 so their
        /// next readings count as changes.
        /// </summary>
        void ResetSpeedandBurstLeds() {
            StopAllCoroutines();
            isSpeedLedOn = false;
            isSpeedLedOnBurst = false;
            isBurstLedOn = false;
            inflationSpeed = -1;
            inflationBurst = -1;
            _automaticInflationHandler.SpeedLedOn(false);
            _automaticInflationHandler.BurstLedOn(false);
        }

        /// <summary>
        /// On 1, the burst coroutine is tried at once; it ends immediately, turning the burst LED
        /// off, unless inflationBurst is already 1 or 2.
        /// </summary>
        void OnInflationOn(float _onValue) {
            if (_onValue == 1) {
                _automaticInflationHandler.SetInitialValues();
                SetBurstLedState();
            } else if (_onValue == 0) {
                ResetSpeedandBurstLeds();
                _automaticInflationHandler.LightsOffIgnition();
                ResetReadings();
            }
        }

        /// <summary>
        /// Repeats of the current pressure are ignored. A new one clears all pressure lamps,
        /// selects the new one and starts the blink.
        /// </summary>
        void OnPressureRatio(float _pressureID) {
            if (currentPressure == _pressureID) return;
            _automaticInflationHandler.AllPressuresOff();
            _automaticInflationHandler.ChangePressure(_pressureID);
            currentPressure = _pressureID;
            StartCoroutine(SelectPressure());
        }

        void OnInflationLoad(float _loadValue) {
            _automaticInflationHandler.ChangeInflationLoad(_loadValue == 1);
        }

        void OnStandBy(float _standByValue) {
            _automaticInflationHandler.ChangeStandBy(_standByValue == 1);
        }

        /// <summary>
        /// A running speed coroutine picks up the new inflationSpeed by itself, so only a stopped
        /// one is restarted.
        /// </summary>
        void OnInflationSpeed() {
            if (isSpeedLedOn) return;
            StartCoroutine(SpeedLedWarningOn());
        }

        void OnInflationBurst() {
            SetBurstLedState();
        }

        void SetBurstLedState() {
            if (isBurstLedOn) return;
            StartCoroutine(BurstLedWarningOn());
        }

        void CheckValues() {
            if (!IsEngineRunning) return;

            if (_telemetryService.TryGetValue(TelemetryId.InflationOn, out float inflationOn)) {
                if (onValue != inflationOn) {
                    onValue = inflationOn;
                    OnInflationOn(inflationOn);
                }
            }

            if (onValue == 0) return;

            // If several selections read 1 in one frame, later checks win, with Critic last.
            if (_telemetryService.TryGetValue(TelemetryId.InflationRoad, out float inflationRoad)) {
                if (inflationRoad == 1) {
                    OnPressureRatio(0);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.InflationTrail, out float inflationTrail)) {
                if (inflationTrail == 1) {
                    OnPressureRatio(1);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.InflationSand, out float inflationSand)) {
                if (inflationSand == 1) {
                    OnPressureRatio(2);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.InflationCritic, out float inflationCritic)) {
                if (inflationCritic == 1) {
                    OnPressureRatio(3);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.InflationLoad, out float inflationLoad)) {
                if (loadValue != inflationLoad) {
                    loadValue = inflationLoad;
                    OnInflationLoad(inflationLoad);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.InflationStandBy, out float inflationStandBy)) {
                if (standByValue != inflationStandBy) {
                    standByValue = inflationStandBy;
                    OnStandBy(inflationStandBy);
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.InflationSpeed, out float inflationSpeedValue)) {
                // The float is truncated, so 1.7 becomes 1 before the change test.
                int inflationSpeedInt = (int)inflationSpeedValue;
                if (inflationSpeed != inflationSpeedInt) {
                    inflationSpeed = inflationSpeedInt;
                    OnInflationSpeed();
                }
            }

            if (_telemetryService.TryGetValue(TelemetryId.InflationBurst, out float inflationBurstValue)) {
                int inflationBurstInt = (int)inflationBurstValue;
                if (inflationBurst != inflationBurstInt) {
                    inflationBurst = inflationBurstInt;
                    OnInflationBurst();
                }
            }
        }

        /// <summary>
        /// Runs four cycles of 0.2 s on and 0.2 s off, 1.6 s in all, then leaves the selected lamp
        /// on.
        /// </summary>
        IEnumerator SelectPressure() {
            pressureCount = 0;
            while (pressureCount < 4) {
                _automaticInflationHandler.PressureSelectedOn();
                yield return new WaitForSeconds(0.2f);
                _automaticInflationHandler.PressureSelectedOff();
                yield return new WaitForSeconds(0.2f);
                pressureCount++;
            }

            _automaticInflationHandler.PressureSelectedOn();
        }

        /// <summary>
        /// 1 blinks the speed LED 0.2 s on and 0.2 s off; 2 holds it on and rechecks every frame;
        /// any other value ends the loop and switches it off. A blink cycle finishes before the
        /// value is read again.
        /// </summary>
        IEnumerator SpeedLedWarningOn() {
            isSpeedLedOn = true;
            while (inflationSpeed == 1 || inflationSpeed == 2) {
                if (inflationSpeed == 1) {
                    _automaticInflationHandler.SpeedLedOn(true);
                    yield return new WaitForSeconds(0.2f);
                    _automaticInflationHandler.SpeedLedOn(false);
                    yield return new WaitForSeconds(0.2f);
                } else if (inflationSpeed == 2) {
                    _automaticInflationHandler.SpeedLedOn(true);
                    yield return 0;
                }
            }

            isSpeedLedOn = false;
            _automaticInflationHandler.SpeedLedOn(false);
        }

        /// <summary>
        /// 1 blinks the burst LED 1 s on and 3 s off; 2 holds it on and starts the blowout blink
        /// once; other values end the loop.
        /// </summary>
        IEnumerator BurstLedWarningOn() {
            isBurstLedOn = true;
            while (inflationBurst == 1 || inflationBurst == 2) {
                if (inflationBurst == 1) {
                    _automaticInflationHandler.BurstLedOn(true);
                    yield return new WaitForSeconds(1);
                    _automaticInflationHandler.BurstLedOn(false);
                    yield return new WaitForSeconds(3);
                } else if (inflationBurst == 2) {
                    _automaticInflationHandler.BurstLedOn(true);
                    if (!isSpeedLedOnBurst) StartCoroutine(SpeedLedWarningOnBlowout());
                    yield return 0;
                }
            }

            isBurstLedOn = false;
            _automaticInflationHandler.BurstLedOn(false);
        }

        /// <summary>
        /// Blinks the speed LED 1 s on and 3 s off while inflationBurst is 2. It shares that LED
        /// with SpeedLedWarningOn, so both may switch it in the same period.
        /// </summary>
        IEnumerator SpeedLedWarningOnBlowout() {
            isSpeedLedOnBurst = true;
            while (inflationBurst == 2) {
                _automaticInflationHandler.SpeedLedOn(true);
                yield return new WaitForSeconds(1);
                _automaticInflationHandler.SpeedLedOn(false);
                yield return new WaitForSeconds(3);
            }

            isSpeedLedOnBurst = false;
            _automaticInflationHandler.SpeedLedOn(false);
        }

        protected override void Update() {
            // Skips polling until InitializeComponent has built the handler.
            if (!Initialized) return;

            base.Update();
            CheckValues();
        }
    }
}
