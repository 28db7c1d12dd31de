/*
 * Holds three ignition-failure flags and applies their effects to the vehicle: accelerator locks
 * through IHydraulicRPMControl and, for unlocked hydraulics, a block on the tracks and excavator
 * or on the ignition, chosen by the settings' lock type. SetVehicle must run before
 * SetIgnitionFailure, which reads the engine and RPM control it fetches.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class ExcavatorIgnitionFailure : IExcavatorIgnitionFailure, IVehicleReliant
    {
        #region ENUMS
        public enum Cause
        {
            UnlockedHydraulics, EnabledAutoIdle, EnabledAccelerator
        };
        #endregion

        #region PROPERTIES
        IIgnitionControllerWithBlocker ignitionController;
        ITracks tracks;
        IExcavator excavator;
        IHydraulicRPMControl RPMControl;
        IEngine engine;

        bool unlockedHydraulicsFailure = false;
        bool enabledAccelFailure = false;
        bool enabledAutoIdleFailure = false;

        float accelerationCap = 1.0f;
        ExcavatorSettings.IgnitionLockType vehicleLockType;
        #endregion

        #region PUBLIC_METHODS
        public ExcavatorIgnitionFailure (IExcavator _excavator, ExcavatorSettings _settings) {
            excavator = _excavator;
            vehicleLockType = _settings.ignitionLockType;
        }
        public void SetVehicle (Vehicle vehicle) {
            ignitionController = vehicle.GetInteriorComponent<IIgnitionControllerWithBlocker>();
            tracks = vehicle.GetInteriorComponent<ITracks>();
            RPMControl = vehicle.GetInteriorComponent<IHydraulicRPMControl>();
            engine = vehicle.GetInteriorComponent<IEngine>();
        }
        public void SetIgnitionFailure(Cause cause, bool enable, float accelValue = 0.0f)
        {
            // Failures change only while the engine is not running; calls made while it runs are
            // ignored entirely.
            if (engine.IsWorking()) return;

            switch (cause)
            {
                case Cause.EnabledAccelerator:
                    // accelValue defaults to 0, so enabling this cause without a value caps the
                    // accelerator at 0.
                    accelerationCap = accelValue;
                    enabledAccelFailure = enable;
                break;
                case Cause.EnabledAutoIdle:
                    enabledAutoIdleFailure = enable;
                    RPMControl.LockAcceleratorToValue(enable, 0.0f);
                break;
                case Cause.UnlockedHydraulics:
                    // Acts only on a real change, so repeated enables send no second SetBlocked;
                    // the object passes itself as the blocking identity.
                    if (unlockedHydraulicsFailure != enable)
                    {
                        unlockedHydraulicsFailure = enable;

                        if (vehicleLockType == ExcavatorSettings.IgnitionLockType.LockHydraulics)
                        {
                            tracks.SetBlocked(this, enable);
                            excavator.SetBlocked(this, enable);
                        }
                        else if(vehicleLockType == ExcavatorSettings.IgnitionLockType.NoIgnition)
                            ignitionController.SetBlocked(this, enable);
                    }
                break;
            }

            // The accelerator lock is recomputed from both flags after every accepted call, and
            // auto idle wins with value 0. Example: an accelerator failure at 0.6 locks at 0.6;
            // enabling auto idle then locks at 0; disabling it returns to 0.6.
            bool failureLockRPM = enabledAccelFailure || enabledAutoIdleFailure;
            float failureLockRPMValue = enabledAutoIdleFailure ? 0.0f : accelerationCap;
            RPMControl.LockAcceleratorToValue(failureLockRPM, failureLockRPMValue);
        }
        #endregion

        #region PUBLIC_ACCESSORS
        public bool IsFailing { get { return (unlockedHydraulicsFailure || enabledAccelFailure) || enabledAutoIdleFailure; } }
        #endregion
    }
}
