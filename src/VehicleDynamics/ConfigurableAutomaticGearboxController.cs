/*
 * Front end for an automatic gearbox. It steps the selector through a configured list of modes and
 * lets a mode change through only while the vehicle is below a configured speed.
 * IsGearChangeAllowed does the work. When the vehicle is slow enough and the stored mode differs
 * from the input bus, it writes N first and then, on a later call, the target mode, adding brake
 * torque until the two match. It also refreshes isBlocked on every call, which is why even reading
 * IsBlocked has side effects. SetVehiclePhysics and SetVehicle must both run before any mode call,
 * because the bus, gearbox, brakes and ignition controller come from them.
 */
namespace VehicleDynamics
{
    using System;
    using UnityEngine;
    using VehiclePhysics;
    using static VehiclePhysics.Gearbox;

    [Serializable]
    public class ConfigurableAutomaticGearboxController : IGearbox, IVehiclePhysicsReliant, IVehicleReliant
    {
        public Settings settings;


        #region private variables
        private VehicleBase VPvehicle;

        private Gearbox gearbox;
        private IIgnitionControllerWithBlocker ignitionController;
        private IExtendedBrakes brakes;

        public bool isBlocked;
        private int gear = 0;
        private int automaticMode;
        private float reductionRatio;
        private bool isChangingGear;
        #endregion

        #region properties
        public bool IsBlocked
        {
            get
            {
                // Reading this runs IsGearChangeAllowed, which can write the input bus, change
                // brake torque and overwrite isBlocked.
                return !IsGearChangeAllowed(automaticMode);
            }
        }

        public int ForwardGearCount { get; private set; }
        public int ReverseGearCount { get; private set; }
        public void SetHandBrakeParking(int mode)
        {
        }

        public void SetBlocked(bool b)
        {
            isBlocked = b;
            // If b is true, SetAutomaticMode returns at once. If b is false, the current mode is
            // re-applied, and that re-application recomputes isBlocked from speed, so the value
            // stored here may not last.
            SetAutomaticMode(automaticMode);
        }

        private bool _isTemporalMode;
        public bool IsTemporalMode => _isTemporalMode;

        private bool _automaticGearUpRequiresThrottle;
        public bool AutomaticGearUpRequiresThrottle
        {
            get => _automaticGearUpRequiresThrottle;
            set => _automaticGearUpRequiresThrottle = value;
        }
        #endregion

        #region public methods
        public void SetAutoManualButton()
        {
        }

        public bool SetManualGear(int gear)
        {
            return false;
        }

        public void ShiftManualGear(int shift)
        {
        }

        public void SetAutomaticMode(int mode)
        {
            if (isBlocked) return;
            int previousMode = automaticMode;
            // The new mode is stored before the check because IsGearChangeAllowed compares
            // automaticMode itself with the bus. It is rolled back if the check fails.
            automaticMode = mode;
            if (!IsGearChangeAllowed(mode)) automaticMode = previousMode;
            // When enabled, ignition stays blocked in every mode except N.
            if (settings.igniteOnlyInNeutral) ignitionController.SetBlocked(this, automaticMode == (int)AutomaticGear.N ? false : true);
        }

        public void ShiftAutomaticMode(int shift)
        {
            int size = settings.automaticModes.Length;
            // The current position comes from the input bus, not from automaticMode. Example:
            // modes [R, N, D], bus at N, shift +1 gives D, and shift +5 is clamped to index 2,
            // which is also D. If the bus value is not in the list, nothing happens.
            AutomaticGear current = (AutomaticGear)GetData(Channel.Input, InputData.AutomaticGear);

            for (int i = 0; i < size; i++)
            {
                if (settings.automaticModes[i] == current)
                {
                    int newIndex = i + shift;
                    newIndex = Mathf.Clamp(newIndex, 0, size - 1);
                    SetAutomaticMode((int)settings.automaticModes[newIndex]);
                    return;
                }
            }
        }

        public void ShiftSecuencialGear(int shift)
        {
            SetGearShift(shift);
        }

        public bool IsManual()
        {
            return false;
        }

        public bool IsAutomatic()
        {
            return true;
        }

        public int Gear()
        {
            return GetData(Channel.Vehicle, VehicleData.GearboxGear);
        }

        public bool IsShifting()
        {
            return VPvehicle.IsGearboxShifting();
        }

        public GearboxType Type()
        {
            return GearboxType.Automatic;
        }

        public GearboxAutomaticGear GetAutomaticMode()
        {
            return (GearboxAutomaticGear)automaticMode;
        }
        #endregion

        #region private methods

        private int GetData(int channel, int id)
        {
            return VPvehicle.data.Get(channel, id);
        }

        private void SetData(int channel, int id, int value)
        {
            VPvehicle.data.Set(channel, id, value);
        }

        private bool IsGearChangeAllowed(int newMode)
        {
            // The limit is converted from km/h to the speed units by dividing by 3.6, so 5 km/h
            // becomes about 1.39. Abs covers reverse motion. With the default limit of 0 this test
            // always fails, so changes are never allowed.
            if (Math.Abs(VPvehicle.speed) < settings.maxSpeedInKmHourForDirectionGearSwitch/3.6f)
            {
                // Goes through neutral in two calls. If the bus is not at N, N is written first. A
                // later call that finds N on the bus writes the stored mode. Example: D to R
                // writes N, then R.
                if (automaticMode != GetData(Channel.Input, InputData.AutomaticGear))
                {
                    // Extra brake torque is applied while the bus has not yet reached the stored
                    // mode, and cleared once it has.
                    brakes.AdditionalBrakeTorque = 0.5f;
                    if (GetData(Channel.Input, InputData.AutomaticGear) == (int) AutomaticGear.N) SetData(Channel.Input, InputData.AutomaticGear, automaticMode);
                    else SetData(Channel.Input, InputData.AutomaticGear, (int) AutomaticGear.N);
                    isChangingGear = true;
                }
                else brakes.AdditionalBrakeTorque = 0f;

                isBlocked = false;
                return true;
            }
            else
            {
                brakes.AdditionalBrakeTorque = 0f;
                // Above the speed limit the change is refused and the controller marks itself
                // blocked.
                isBlocked = true;
                return false;
            }
        }

        private void SetGearShift(int shift)
        {
            // Only one step per call is sent, so a request for +3 is sent as +1.
            shift = Mathf.Clamp(shift, -1, 1);
            SetData(Channel.Input, InputData.GearShift, shift);
        }

        #endregion

        #region interface methods
        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            VPvehicle = vehiclebase;
            gearbox = (Gearbox)VPvehicle.GetInternalObject(typeof(Gearbox));
            automaticMode = (int)AutomaticGear.N;
            ForwardGearCount = gearbox.settings.forwardGearRatios.Length;
            // Gear counts are taken once from the gearbox ratio arrays at setup.
            ReverseGearCount = gearbox.settings.reverseGearRatios.Length;
        }

        public void SetVehicle(Vehicle vehicle)
        {
            ignitionController = vehicle.GetInteriorComponent<IIgnitionControllerWithBlocker>();
            brakes = vehicle.GetInteriorComponent<IExtendedBrakes>();
            // Same ignition rule as in SetAutomaticMode, applied with the mode set in
            // SetVehiclePhysics (N after setup).
            if (settings.igniteOnlyInNeutral) ignitionController.SetBlocked(this, automaticMode == (int)AutomaticGear.N ? false : true);
        }
        #endregion

        [Serializable]
        public class Settings
        {
            /// <summary>
            /// The order of this array defines the order that ShiftAutomaticMode steps through.
            /// </summary>
            public AutomaticGear[] automaticModes;
            public bool igniteOnlyInNeutral;
            public bool vehicleBrakesWhenDirectionGearSwitch;
            /// <summary>
            /// Given in km/h. The default of 0 blocks every mode change until it is configured.
            /// </summary>
            public float maxSpeedInKmHourForDirectionGearSwitch = 0;
        }
    }
}
