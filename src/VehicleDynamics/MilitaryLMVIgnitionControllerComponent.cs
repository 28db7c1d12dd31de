/*
 * Derives an ignition state from the key, TGC switch, ignition switch, hand brake and neutral, and
 * publishes each change to the vehicle data bus and OnStatusChanged. Turning the key on starts two
 * four-second panel-light sequences, heaters and blink code, and cranking is withheld until both
 * end. Dependency injection must run first: it fetches brakes, gearbox and vehicle base and sets
 * the bus to Off. While blocked, KeyStatus keeps tracking the inputs but Status is frozen.
 */
using System;
using System.Collections;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using VehiclePhysics;
namespace VehicleDynamics
{
    public class MilitaryLMVIgnitionControllerComponent : BaseVehicleComponent, IIgnitionController
    {
        private IVehicleBrakes _brakes;
        private Vehicle _vehicle;
        private IGearbox _gearbox;
        private VehicleBase _vehiclebase;
        private bool _auxIgnitionSignal = false;
        private bool _isblocked;
        /// <summary>
        /// Handles of the running light sequences, kept so they can be stopped when the key goes
        /// off.
        /// </summary>
        private Coroutine _heatersCoroutine;
        private Coroutine _blinkCodeCoroutine;
        [Header("Ignition Inputs")]
        [SerializeField]
        private bool _isHandBrakeEngaged;
        [SerializeField]
        private bool _neutralEngaged;
        [SerializeField]
        private bool _tgcEnabled;
        [SerializeField]
        private bool _keyActive;

        [SerializeField]
        private bool _ignition;

        /// <summary>
        /// Vehicle Panel Lights
        /// </summary>
        [Header("Vehicle Panel Lights")]
        [SerializeField]
        private bool _heatersBlinking;
        [SerializeField]
        private bool _blinkCodeEnabled;
        [SerializeField]
        private bool _indicatorsEnabled;
        [SerializeField]
        private bool _keyEnabled;

        /// <summary>
        /// Ignition Status
        /// </summary>
        private IgnitionState _status;

        public event Action<IgnitionState> OnStatusChanged;
        public IgnitionState Status
        {
            get => _status;

            private set
            {
                _status = value;
				// Panel indicators are lit only for Off and Ignite; Drive turns them off.
				IndicatorsEnabled = value == IgnitionState.Off || value == IgnitionState.Ignite;
            }
        }

        public IgnitionState KeyStatus { get; private set; }

        public bool IsBlocked { get => _isblocked; }

        public bool TgcEnabled { get => _tgcEnabled; set
            {
                _tgcEnabled = value;
                // The key switch is enabled exactly when the TGC switch is.
                KeyEnabled = value;
            }
        }

        public bool KeyEnabled { get => _keyEnabled; private set => _keyEnabled = value; }
        public bool KeyInputState { get; set; }
        public bool KeyActive { get => _keyActive; private set => _keyActive = value; }
        public bool Ignition { get => _ignition; set => _ignition = value; }
        public bool BlinkCodeEnabled { get => _blinkCodeEnabled; }
        public bool HeatersBlinking { get => _heatersBlinking; }
        public bool IsHandBrakeEngaged { get => _isHandBrakeEngaged; }
        public bool NeutralEngaged { get => _neutralEngaged; }
        public bool IndicatorsEnabled { get => _indicatorsEnabled; set => _indicatorsEnabled = value; }

        public override void InjectDependencies(IContainer container)
        {
            base.InjectDependencies(container);
            _brakes = container.GetVehicleComponent<IVehicleBrakes>();
            _vehicle = container.GetVehicleComponent<Vehicle>();
            _gearbox = container.GetVehicleComponent<IGearbox>();
            _vehiclebase = _vehicle.VehicleBase;
            // Brakes fall back to the vehicle's interior components when the container has none.
            if (_brakes == null) _brakes = _vehicle.GetInteriorComponent<IVehicleBrakes>();
            Status = IgnitionState.Off;
            SetBus(Status);
        }

        public override void OnStartSpawn()
        {
            Status = IgnitionState.Off;
            SetBus(Status);
            // Listeners are notified even if Status was already Off.
            OnStatusChanged?.Invoke(Status);
        }

        /// <summary>
        /// Order matters: hardware and key state are refreshed before the status is derived. Status
        /// follows the key-derived value, and updates are held while blocked.
        /// </summary>
        public override void OnUpdate()
        {
            UpdateHWConditions();
            CheckKeyStatus();
            var newStatus = GetIgnitionStatus();
            // Nothing happens until the derived state differs; a Status that lagged while blocked
            // fails this check after unblocking, so it catches up.
            if (KeyStatus == newStatus && Status == newStatus) return;
            KeyStatus = newStatus;
            // While blocked, Status, the bus and the event all keep their old values.
            if (_isblocked) return;
            var oldStatus = Status;
            Status = KeyStatus;
            if (oldStatus != Status)
            {
                SetBus(Status);
                OnStatusChanged?.Invoke(Status);
            }
        }

        private void UpdateHWConditions()
        {
            _isHandBrakeEngaged = _brakes.HandBrakeEngaged;
            _neutralEngaged = _gearbox.GetAutomaticMode() == GearboxAutomaticGear.N;
        }

        private void CheckKeyStatus()
        {
            // With the key switch disabled, an active key is forced off and any running light
            // sequences are cut short.
            if (!KeyEnabled)
            {
                if (KeyActive)
                {
                    KeyActive = KeyEnabled;
                    DeactivateHeaters();
                    DeactivateBlinkCode();
                }
            }
            else
            {
                // Otherwise the key follows KeyInputState, acting only on a change so the
                // sequences start once per key turn.
                if (KeyActive != KeyInputState)
                {
                    KeyActive = KeyInputState;
                    if (KeyActive)
                    {
                        ActivateHeaters();
                        ActivateBlinkCode();
                    }
                    else
                    {
                        DeactivateHeaters();
                        DeactivateBlinkCode();
                    }
                }
            }
        }

        public void SetBlocked(bool isBlocked) => _isblocked = isBlocked;
        public void SetKeyStatus(IgnitionState newStatus) { }
        
        private void ActivateHeaters() => _heatersCoroutine = StartCoroutine(ActivateHeatersLights());
        private void ActivateBlinkCode() => _blinkCodeCoroutine = StartCoroutine(ActivateBlinkCodeLights());
        /// <summary>
        /// Writes the state as an integer to the input Key channel of the vehicle data bus.
        /// </summary>
        private void SetBus(IgnitionState newStatus) => _vehiclebase.data.Set(Channel.Input, InputData.Key, (int)newStatus);

        /// <summary>
        /// Get key state
        /// </summary>
        /// <returns>New key state</returns>
        private IgnitionState GetIgnitionStatus()
        {
            // Ignite needs key, TGC and ignition plus the aux conditions; with ignition set but
            // those unmet the result is Off, not Drive. Example: key on with hand brake and
            // neutral engaged and ignition held reads Off for four seconds, then Ignite.
            if (!KeyActive || !TgcEnabled) return IgnitionState.Off;
            else if (!_ignition) return IgnitionState.Drive;
            else return IgnitionAuxConditions()? IgnitionState.Ignite : IgnitionState.Off;
        }

        private bool IgnitionAuxConditions()
        {
            return _isHandBrakeEngaged && _neutralEngaged && !_blinkCodeEnabled && !_heatersBlinking;
        }

        #region Coroutines
        private IEnumerator ActivateHeatersLights()
        {
            // StartCoroutine runs this up to the yield at once, so the flag is already set when
            // CheckKeyStatus returns and GetIgnitionStatus sees it in the same update.
            _heatersBlinking = true;
            yield return new WaitForSeconds(4);
            _heatersBlinking = false;
        }

        private IEnumerator ActivateBlinkCodeLights()
        {
            _blinkCodeEnabled = true;
            yield return new WaitForSeconds(4);
            _blinkCodeEnabled = false;
        }
        #endregion
        #region Deactivate Components
        private void DeactivateHeaters()
        {
            _heatersBlinking = false;
            // Stopping the coroutine keeps a sequence from an earlier key turn from clearing the
            // flag of a newer one.
            if (_heatersCoroutine != null) StopCoroutine(_heatersCoroutine);
            _heatersCoroutine = null;
        }

        private void DeactivateBlinkCode()
        {
            _blinkCodeEnabled = false;
            if (_blinkCodeCoroutine != null) StopCoroutine(_blinkCodeCoroutine);
            _blinkCodeCoroutine = null;
        }
        #endregion

        private void OnDisable()
        {
            // Clears both light flags and stops their coroutines when the component is disabled.
            DeactivateHeaters();
            DeactivateBlinkCode();
		}
    }
}
