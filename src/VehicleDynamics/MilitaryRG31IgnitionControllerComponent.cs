/*
 * Derives an ignition state from the key, two battery switches, ignition switch, hand brake and
 * neutral, and publishes each change to the vehicle data bus and OnStatusChanged. Dependency
 * injection must run first: it fetches brakes, gearbox and vehicle base and sets the bus to Off.
 * Each step from Off to Drive runs a five-second lamp test on seven panel lights. While blocked,
 * KeyStatus keeps tracking the inputs but Status is frozen.
 */
using System;
using System.Collections;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class MilitaryRG31IgnitionControllerComponent : BaseVehicleComponent, IIgnitionController
    {
        private IVehicleBrakes _brakes;
        private Vehicle _vehicle;
        private IGearbox _gearbox;
        private VehicleBase _vehiclebase;
        private bool _auxIgnitionSignal = false;
        private bool _isblocked;
        [Header("Ignition Inputs")]
        [SerializeField]
        private bool _handBrakeEngaged;
        [SerializeField]
        private bool _neutralEngaged;
        [SerializeField]
        private bool _keyActive;
        
        [SerializeField]
        private bool _battery1Enabled;
        [SerializeField]
        private bool _battery2Enabled;
        [SerializeField]
        private bool _ignition;

        /// <summary>
        /// Vehicle Panel Lights
        /// </summary>
        [Header("Vehicle Panel Lights")]
        [SerializeField]
        private bool _absLight;
        [SerializeField]
        private bool _solenLight;
        [SerializeField]
        private bool _batteryChargeLight;
        [SerializeField]
        private bool _lowOilPressureLight;
        [SerializeField]
        private bool _transmissionModLight;
        [SerializeField]
        private bool _engineRedLight;
        [SerializeField]
        private bool _engineYellowLight;

        public event Action<IgnitionState> OnStatusChanged;
        /// <summary>
        /// Status is what the bus and listeners see; KeyStatus is the latest value derived from
        /// inputs, and the two differ while blocked.
        /// </summary>
        public IgnitionState Status { get; private set; }
        public IgnitionState KeyStatus { get; private set; }
        public bool IsBlocked { get => _isblocked; }
        public bool HandBrakeEngaged { get => _handBrakeEngaged; }
        public bool NeutralEngaged { get => _neutralEngaged; }
        public bool KeyActive { get => _keyActive; set => _keyActive = value; }
        public bool Battery1Enabled { get => _battery1Enabled; set => _battery1Enabled = value; }
        public bool Battery2Enabled { get => _battery2Enabled; set => _battery2Enabled = value; }
        public bool Ignition { get => _ignition; set => _ignition = value; }
        public bool SolenLight { get => _solenLight; }
        public bool BatteryChargeLight { get => _batteryChargeLight; }
        public bool LowOilPressureLight { get => _lowOilPressureLight; }
        public bool TransmissionModLight { get => _transmissionModLight; }
        public bool EngineRedLight { get => _engineRedLight; }
        public bool EngineYellowLight { get => _engineYellowLight; }

        public override void InjectDependencies(IContainer container)
        {
            base.InjectDependencies(container);
            _brakes = container.GetVehicleComponent<IVehicleBrakes>();
            _vehicle = container.GetVehicleComponent<Vehicle>();
            _gearbox = container.GetVehicleComponent<IGearbox>();
            _vehiclebase = _vehicle.VehicleBase;
            // Falls back to the vehicle's interior brakes when the container provides none.
            if (_brakes == null) _brakes = _vehicle.GetInteriorComponent<IVehicleBrakes>();
            Status = IgnitionState.Off;
            SetBus(Status);
        }

        public override void OnStartSpawn()
        {
            Status = IgnitionState.Off;
            SetBus(Status);
            // Listeners hear Off at every spawn start, even without a change.
            OnStatusChanged?.Invoke(Status);
        }

        /// <summary>
        /// As in the other panel, Status follows the key-derived value, and updates
        /// are held while blocked.
        /// </summary>
        public override void OnUpdate()
        {
            base.OnUpdate();
            UpdateHWConditions();
            var newStatus = GetKeyStatus();
            // Returns early only when both values already match, so Status catches up with
            // KeyStatus on the first update after unblocking.
            if (KeyStatus == newStatus && Status == newStatus) return;
            KeyStatus = newStatus;
            // While blocked, Status, the bus and the event keep their old values.
            if (_isblocked) return;
            var oldStatus = Status;
            Status = KeyStatus;
            if (oldStatus != Status)
            {
                SetBus(Status);
                OnStatusChanged?.Invoke(Status);
                // The lamp test runs only for Off to Drive; going straight from Off to Ignite in
                // one update skips it.
                if (oldStatus == IgnitionState.Off && Status == IgnitionState.Drive)
                {
                    ActivateLedSignals();
                }
            }
        }

        private void UpdateHWConditions()
        {
            _handBrakeEngaged = _brakes.HandBrakeEngaged;
            // Neutral means the automatic gearbox mode is N.
            _neutralEngaged = _gearbox.GetAutomaticMode() == GearboxAutomaticGear.N;
        }

        public void SetBlocked(bool isBlocked) => _isblocked = isBlocked;
        public void SetKeyStatus(IgnitionState newStatus) { }
        private void ActivateLedSignals() => StartCoroutine(ActivateLeds());
        private IEnumerator ActivateLeds()
        {
            // All seven lights switch on together and switch off together after five seconds of
            // scaled game time.
            _absLight = true;
            _solenLight = true;
            _batteryChargeLight = true;
            _lowOilPressureLight = true;
            _transmissionModLight = true;
            _engineRedLight = true;
            _engineYellowLight = true;
            yield return new WaitForSeconds(5);
            _absLight = false;
            _solenLight = false;
            _batteryChargeLight = false;
            _lowOilPressureLight = false;
            _transmissionModLight = false;
            _engineRedLight = false;
            _engineYellowLight = false;
        }
        /// <summary>
        /// Writes the state as an integer to the input Key channel of the vehicle data bus.
        /// </summary>
        private void SetBus(IgnitionState newStatus) => _vehiclebase.data.Set(Channel.Input, InputData.Key, (int)newStatus);

        /// <summary>
        /// Get key state
        /// </summary>
        /// <returns>New key state</returns>
        private IgnitionState GetKeyStatus()
        {
            // Off unless the key and both batteries are on. With ignition set, hand brake and
            // neutral give Ignite; if either is missing the result is Drive, unlike the LMV panel,
            // which reports Off. Example: key and batteries on, ignition held, gear not in N:
            // Drive.
            if (!KeyActive || !Battery1Enabled || !Battery2Enabled) return IgnitionState.Off;
            else
            {
                if (!_ignition) return IgnitionState.Drive;
                else
                {
                    if (IgnitionAuxConditions()) return IgnitionState.Ignite;
                    else return IgnitionState.Drive;
                }
            }
        }
        private bool IgnitionAuxConditions() => HandBrakeEngaged && NeutralEngaged;
    }
}
