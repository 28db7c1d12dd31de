/*
 * Sets the tracked vehicle's fast idle RPM, and the excavator and track speed rates, from the
 * power mode, breakdown, idle timing and hydraulic demand. OnModeChanged applies, in order of
 * precedence, idling at 1400, breakdown at 1600, 1900 without power modes, then the ECO, POWER or
 * HIGH_POWER row; UpdateHydraulicsRpmFeedback adjusts RPM from demand between mode changes. The
 * accelerator goes through input channel 1 and is replaced by a locked value while
 * LockAcceleratorToValue is on. SetVehiclePhysics and SetVehicle must both run before use.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class HydraulicRPMControl: IHydraulicRPMControl, IVehiclePhysicsReliant, IInternalObjectReliant, IVehicleReliant
    {
        #region ENUMS
        public enum Mode
        {
            ECO, POWER, HIGH_POWER
        }
        #endregion

        #region PROPERTIES
        bool breakdown = false;

        const int idleModeMax = 3;
        float timeToIdling = 0f;

        #region REFERENCES
        VPHydraulicTrackedVehicleController VPvehicle;
        IExcavator excavator;
        ITracks tracks;
        EnergyProvider energyProvider;
        #endregion
        #region HIDDEN_INTERFACE
        Mode currentMode = Mode.POWER;
        float acceleratorLockValue = 1f;
        bool hasPowerModes = false;
        bool accelerationLock = false;
        #endregion
        #endregion
        #region PUBLIC_METHODS
        public HydraulicRPMControl (ExcavatorSettings _settings)
        {
            hasPowerModes = _settings.hasPowerModes;
        }
        public void SetMode (Mode newMode)
        {
            // Mode changes are ignored while the engine is off, and OnModeChanged runs only when
            // the resolved mode differs from the current one.
            if (!Utils.IsEngineWorking(VPvehicle))
                return;
            else
            {
                if (currentMode != GetInternalMode(newMode))
                {
                    currentMode = GetInternalMode(newMode);
                    OnModeChanged();
                }
            }
        }
        public void SetAccelerator (float value)
        {
            // While locked, the caller's value is replaced, so an ignition failure can hold the
            // accelerator at a fixed level; GetAccelerator divides by the same 10000 factor.
            if (accelerationLock)
                value = acceleratorLockValue;
            VPvehicle.data.Set(Channel.Input, 1, Utils.Float2ODBII(value, 10000f));
        }
        public float GetAccelerator ()
        {
            return VPvehicle.data.Get(Channel.Input, 1) / 10000f;
        }
        public void SetBreakdownBehaviour (bool enable)
        {
            breakdown = enable;
            OnModeChanged();
        }

        public void LockAcceleratorToValue(bool isLocked, float value)
        {
            accelerationLock = isLocked;
            acceleratorLockValue = value;
        }
        /// <summary>
        /// It measures time only if called every frame: the idle timer grows by unscaled frame time
        /// only while idle mode is requested and the hydraulics are quiet. Any demand, or idle mode
        /// off, resets the timer and leaves idling through OnModeChanged. Example: with the
        /// hydraulics quiet for just over 3 s, timeToIdling passes idleModeMax and RPM drops to
        /// 1400.
        /// </summary>
        public void UpdateIdlingMode(bool IdleMode)
        {
            if (IsIdleModeActive != IdleMode)
                IsIdleModeActive = IdleMode;
            if (!AreHydraulicsWorking() & IdleMode)
                timeToIdling += Time.unscaledDeltaTime;
            else
            {
                timeToIdling = 0f;
                
                if (IsIdling)
                {
                    IsIdling = false;
                    OnModeChanged();
                }
                    
            }

            if (timeToIdling > idleModeMax && !IsIdling)
            {
                IsIdling = true;
                OnModeChanged();
            }
        }
        public void UpdateHydraulicsRpmFeedback ()
        {
            //override de modo de máquina
            if (breakdown ||
                ( hasPowerModes &&
                currentMode != Mode.HIGH_POWER))
                return;

            // Reached only without breakdown, and either without power modes or in HIGH_POWER.
            // Busy hydraulics give 1800 and quiet ones 1900 (1950 with power modes), unless
            // idling, which keeps the 1400 set by OnModeChanged.
            if (AreHydraulicsWorking())
                VPvehicle.fastIdleRpm = 1800;
            else if (!IsIdling)
            {
                if(!hasPowerModes)
                    VPvehicle.fastIdleRpm = 1900;
                else
                    VPvehicle.fastIdleRpm = 1950;
            }
        }
        private bool AreHydraulicsWorking ()
        {
            // Hydraulics count as working when delivered energy is above 1% of the maximum.
            return energyProvider.sensorDeliveredEnergy / energyProvider.maxEnergy > 0.01f;
        }
        private void OnModeChanged ()
        {
            //override de estados de falla o idle
            if (IsIdling)
            {
                VPvehicle.fastIdleRpm = 1400;
                return;
            } else if (breakdown)
            {
                VPvehicle.fastIdleRpm = 1600;
                return;
            }
            if (!hasPowerModes)
            {
                VPvehicle.fastIdleRpm = 1900;
                return;
            }
            switch (currentMode)
            {
                case Mode.ECO:
                    VPvehicle.fastIdleRpm = 1600;
                    // Speed rates are passed with this object as identity; the idle, breakdown and
                    // no-power-mode paths return before touching them.
                    excavator.SetOverallSpeedRate(this, 0.7f);
                    tracks.SetSpeedRate(this, 0.7f);
                break;
                case Mode.POWER:
                    VPvehicle.fastIdleRpm = 1800;
                    excavator.SetOverallSpeedRate(this, 0.9f);
                    tracks.SetSpeedRate(this, 0.9f);
                break;
                case Mode.HIGH_POWER:
                    VPvehicle.fastIdleRpm = 1950;
                    excavator.SetOverallSpeedRate(this, 1.0f);
                    tracks.SetSpeedRate(this, 1.0f);
                    break;
                default: break;
            }
        }
        private Mode GetInternalMode (Mode modeFromInput)
        {
            // HIGH_POWER is not granted while the tracks move; it resolves to POWER.
            if (modeFromInput == Mode.HIGH_POWER && tracks.AreTracksMoving())
            {
                return Mode.POWER;
            } else
                return modeFromInput;
        }
        #endregion

        #region PUBLIC_ACCESSORS
        public bool IsIdling { get; private set; } = false;
        public bool IsIdleModeActive { get; private set; } = false;
        public Mode PowerMode { get => currentMode; }
        #endregion

        #region INTERFACE_IMPLEMENTATIONS
        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            // The cast expects a VPHydraulicTrackedVehicleController and throws
            // InvalidCastException for any other VehicleBase; the energy provider is then fetched
            // from it.
            VPvehicle = (VPHydraulicTrackedVehicleController)vehiclebase;
            GetInternalObject();
        }

        public void SetVehicle(Vehicle vehicle)
        {
            excavator = vehicle.GetInteriorComponent<IExcavator>();
            tracks = vehicle.GetInteriorComponent<ITracks>();
        }
        public void GetInternalObject()
        {
            energyProvider = VPvehicle.GetInternalObject(typeof(EnergyProvider)) as EnergyProvider;
        }
        #endregion
    }
}
