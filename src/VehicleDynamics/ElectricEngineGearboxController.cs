/*
 * Selector-mode handling for a diesel-electric vehicle. SetAutomaticMode always records the
 * requested mode. It then writes that mode to the input bus if IsGearChangeAllowed agrees, and
 * writes N otherwise. Ignition stays blocked unless the recorded mode is N. IsGearChangeAllowed
 * also pushes the recorded mode onto the bus when the vehicle is below the vehicle's own
 * gear-change speed and is not blocked. It refuses D and R while blocked. SetVehiclePhysics must
 * run first, because it casts the vehicle and sets the mode to N. SetVehicle must run before any
 * mode change, because SetAutomaticMode uses the ignition controller.
 */
namespace VehicleDynamics
{
    using System;
    using UnityEngine;
    using VehiclePhysics;
    using VehiclePhysics.Specialized;
    using static VehiclePhysics.Gearbox;

    [Serializable]
    public class ElectricEngineGearboxController : IGearbox, IVehiclePhysicsReliant, IInternalObjectReliant, IVehicleReliant
    {
        [SerializeField] private AutomaticGear[] automaticModes;

        #region private variables
        private VPDieselElectricController VPvehicle;
        private IIgnitionControllerWithBlocker ignitionController;
        public bool isBlocked;
        private int gear = 0;
        private int automaticMode;
        private float reductionRatio;
        #endregion

        #region properties
        public bool IsBlocked
        {
            get
            {
                // Reading this may write the stored mode to the bus. It is true only while
                // isBlocked is set and the stored mode is D or R.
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
            // Re-applies the stored mode so the bus follows the new blocked state. Example: while
            // blocked, D was requested and N written. Unblocking re-runs SetAutomaticMode(D),
            // which now writes D.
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
            // Stored even when refused, so automaticMode can differ from the bus until a later
            // allowed call.
            automaticMode = mode;
            
            if (IsGearChangeAllowed(mode)) SetData(Channel.Input, InputData.AutomaticGear, mode);
            else SetData(Channel.Input, InputData.AutomaticGear, (int) AutomaticGear.N);
            
            // Uses the stored mode, not the bus value, so a refused D still blocks ignition.
            ignitionController.SetBlocked(this, automaticMode == (int)AutomaticGear.N ? false : true);
        }

        public void ShiftAutomaticMode(int shift)
        {
            int size = automaticModes.Length;
            // Reads the position from the input bus. Example: modes [R, N, D] with N on the bus
            // and shift -1 gives R. Out-of-range shifts are clamped to the list ends.
            AutomaticGear current = (AutomaticGear)GetData(Channel.Input, InputData.AutomaticGear);

            for (int i = 0; i < size; i++)
            {
                if (automaticModes[i] == current)
                {
                    int newIndex = i + shift;
                    newIndex = Mathf.Clamp(newIndex, 0, size - 1);
                    SetAutomaticMode((int)automaticModes[newIndex]);
                    return;
                }
            }
        }

        public void ShiftSecuencialGear(int shift)
        {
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
            return gear;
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
            // The vehicle's own km/h limit is converted by dividing by 3.6. The sync only happens
            // when slow, unblocked and out of step with the bus.
            if (Math.Abs(VPvehicle.speed) < VPvehicle.gearChangeMaxSpeedKph/3.6f && automaticMode != GetData(Channel.Input, InputData.AutomaticGear) && !isBlocked)
                SetData(Channel.Input, InputData.AutomaticGear, automaticMode);

            // Modes other than D and R, such as N or P, are always allowed, even while blocked.
            if ((newMode == (int)AutomaticGear.D || newMode == (int)AutomaticGear.R) && isBlocked) return false;
            return true;
        }

        #endregion

        #region interface methods
        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            // The cast throws if the vehicle is not a VPDieselElectricController.
            VPvehicle = (VPDieselElectricController)vehiclebase;
            automaticMode = (int)AutomaticGear.N;
            reductionRatio = VPvehicle.motorReductionRatio;
            // A fixed single forward and single reverse gear are reported, whatever the vehicle's
            // configuration.
            ForwardGearCount = 1;
            ReverseGearCount = 1;          
        }

        public void GetInternalObject()
        {
        }

        public void SetVehicle(Vehicle vehicle)
        {
            ignitionController = vehicle.GetInteriorComponent<IIgnitionControllerWithBlocker>();
            ignitionController.SetBlocked(this, automaticMode == (int)AutomaticGear.N ? false : true);
        }      
        #endregion
    }
}
