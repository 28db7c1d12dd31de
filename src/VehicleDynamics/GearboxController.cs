/*
 * Drives the VehiclePhysics Gearbox by writing selector modes, manual gears and sequential shifts
 * into the input bus. Almost every command is ignored while isBlocked is set. Two states are
 * layered over mode M. The temporal mode starts when a sequential shift is made in D: it switches
 * to M, shifts, and a coroutine returns to D after secuencialTimeFromAutomaticMode seconds. The
 * auto-manual mode is toggled by SetAutoManualButton. While either state is active, direct
 * requests for D are ignored, and any other mode request cancels the state. Hand-brake parking
 * clears the gearbox's parkRequiresStopAndBrakes flag for two frames. SetVehiclePhysics must run
 * first, and ResolveDependencies must run before any coroutine-starting call.
 */
namespace VehicleDynamics
{
    using System.Collections.Generic;
    using UnityEngine;
    using VehiclePhysics;
    using TellaDor.Services;
    using static VehiclePhysics.Gearbox;

    [System.Serializable]
    public class GearboxController : IGearbox, IVehiclePhysicsReliant, IInternalObjectReliant
    {
        /// <summary>
        /// ShiftAutomaticMode walks this order, so with the default P R N D M, shifting +1 from N
        /// gives D.
        /// </summary>
        [SerializeField] AutomaticGear[] automaticModes =
            new[] {AutomaticGear.P, AutomaticGear.R, AutomaticGear.N, AutomaticGear.D, AutomaticGear.M};

        public float
            secuencialTimeFromAutomaticMode =
                5f; // if it's active the secuncial temporal mode will return to automatic mode after the specified time

        #region private vars
        private VehicleBase vehicle;
        public bool isBlocked;
        private Gearbox gearbox;
        private ICoroutineService coroutineService;
        private IEnumerator<float> secuencialTemporalModeCoroutine;
        /// <summary>
        /// Captured when the gearbox is fetched so the parking coroutine can restore it.
        /// </summary>
        private bool defaultParkRequiresStopAndBrakes;
        private bool isAutoManual;
        #endregion

        #region interface methods
        public bool IsBlocked => isBlocked;
        public int ForwardGearCount { get; private set; }
        public int ReverseGearCount { get; private set; }

        public bool IsTemporalMode { get; private set; }

        public bool AutomaticGearUpRequiresThrottle
        {
            // Stored on the gearbox settings, not in this class.
            get => gearbox.settings.automaticGearUpRequiresThrottle;
            set => gearbox.settings.automaticGearUpRequiresThrottle = value;
        }

        public void SetBlocked(bool b)
        {
            isBlocked = b;
        }
        #endregion

        #region public methods
        public void ResolveDependencies(ICoroutineService coroutineService)
        {
            this.coroutineService = coroutineService;
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
            GetInternalObject();
            ForwardGearCount = gearbox.settings.forwardGearRatios.Length;
            ReverseGearCount = gearbox.settings.reverseGearRatios.Length;
        }

        public void GetInternalObject()
        {
            gearbox = (Gearbox) vehicle.GetInternalObject(typeof(Gearbox));
            defaultParkRequiresStopAndBrakes = gearbox.settings.parkRequiresStopAndBrakes;
        }

        public bool SetManualGear(int gear)
        {
            // Returns false when blocked, or when already in that gear with no shift in progress.
            // During a shift the same gear is rewritten, so a request made mid-shift still lands
            // on the bus.
            bool written = !isBlocked;
            if (written)
            {
                int currentGear = GetData(Channel.Vehicle, VehicleData.GearboxGear);
                bool isShifting = GetData(Channel.Vehicle, VehicleData.GearboxShifting) == 1;
                written = currentGear != gear || isShifting;
                if (written)
                {
                    SetData(Channel.Input, InputData.ManualGear, gear);
                }
            }

            return written;
        }

        public void ShiftManualGear(int shift)
        {
            if (isBlocked) return;
            SetGearShift(shift);
        }

        public void SetAutomaticMode(int mode)
        {
            if (isBlocked) return;
            // This check runs first. It is why the coroutine and SetAutoManualButton clear their
            // flags before asking for D.
            if ((isAutoManual || IsTemporalMode) && mode == (int)AutomaticGear.D) return;

            if (isAutoManual) DeactiveAutoManual();

            // Requesting M keeps a running temporal mode alive, while any other mode cancels it.
            if (IsTemporalMode && mode != (int)AutomaticGear.M) DeactiveSecuencialModeTemporaly();

            SetData(Channel.Input, InputData.AutomaticGear, mode);

        }

        public void SetHandBrakeParking(int mode)
        {
            if (!isBlocked)
            {
                if (isAutoManual) DeactiveAutoManual();

                if (IsTemporalMode) DeactiveSecuencialModeTemporaly();

                // The stop-and-brakes rule is suspended so the requested mode is accepted straight
                // away. The coroutine restores the saved setting two frames later.
                gearbox.settings.parkRequiresStopAndBrakes = false;

                SetData(Channel.Input, InputData.AutomaticGear, mode);
                coroutineService.StartCoroutine(this, SetParkRequiresStopAndBrakes());
            }
        }

        private IEnumerator<float> SetParkRequiresStopAndBrakes()
        {
            yield return CoroutineUtils.WaitForTheNextFrame();
            yield return CoroutineUtils.WaitForTheNextFrame();

            gearbox.settings.parkRequiresStopAndBrakes = defaultParkRequiresStopAndBrakes;
        }

        public void ShiftAutomaticMode(int shift)
        {
            int size = automaticModes.Length;
            // Reads the gearbox's actual mode from the vehicle channel. The temporal mode is
            // cancelled even if that mode is not in the list and no shift follows.
            AutomaticGear current = (AutomaticGear) GetData(Channel.Vehicle, VehicleData.GearboxMode);

            if (IsTemporalMode)
            {
                DeactiveSecuencialModeTemporaly();
            }

            for (int i = 0; i < size; i++)
            {
                if (automaticModes[i] == current)
                {
                    int newIndex = i + shift;
                    newIndex = Mathf.Clamp(newIndex, 0, size - 1);
                    SetAutomaticMode((int) automaticModes[newIndex]);
                    return;
                }
            }
        }

        public void ShiftSecuencialGear(int shift)
        {
            if (isBlocked) return;

            switch ((AutomaticGear) GetData(Channel.Vehicle, VehicleData.GearboxMode))
            {
                case AutomaticGear.D:
                    // Shifting while in D enters the temporal sequential mode instead of shifting
                    // directly.
                    secuencialTemporalModeCoroutine = coroutineService.StartCoroutine(this, ActiveSecuencialTemporalModeFromAutomatic(shift));
                    break;

                case AutomaticGear.M:
                    // In temporal mode each shift restarts the timer. The new coroutine also
                    // applies the shift, so the return to D is pushed back by the full delay.
                    if (IsTemporalMode)
                    {
                        coroutineService.StopCoroutine(this, secuencialTemporalModeCoroutine);
                        secuencialTemporalModeCoroutine = coroutineService.StartCoroutine(this, ActiveSecuencialTemporalModeFromAutomatic(shift));
                    }
                    else SetGearShift(shift);
                    break;
            }
        }

        private IEnumerator<float> ActiveSecuencialTemporalModeFromAutomatic(int shift)
        {
            // The flag is set before switching to M so that later requests for D are refused until
            // the timer ends.
            IsTemporalMode = true;
            SetAutomaticMode((int) AutomaticGear.M);
            SetGearShift(shift);
            yield return CoroutineUtils.WaitForSeconds(secuencialTimeFromAutomaticMode);
            // Cleared before requesting D because SetAutomaticMode ignores D while the temporal
            // mode is on.
            IsTemporalMode = false;
            SetAutomaticMode((int)AutomaticGear.D);
        }

        private void DeactiveSecuencialModeTemporaly()
        {
            coroutineService.StopCoroutine(this, secuencialTemporalModeCoroutine);
            IsTemporalMode = false;
        }

        public void SetAutoManualButton()
        {
            if (isBlocked) return;
            // Toggles between D and auto-manual M. In any other mode the button does nothing.
            switch ((AutomaticGear) GetData(Channel.Vehicle, VehicleData.GearboxMode))
            {
                case AutomaticGear.M:
                    // Clears auto-manual and temporal state first, otherwise the following D
                    // request would be refused.
                    DeactiveAutoManual();
                    SetAutomaticMode((int) AutomaticGear.D);
                    break;
                case AutomaticGear.D:
                    SetAutomaticMode((int)AutomaticGear.M);
                    // Set after the switch to M, because SetAutomaticMode would otherwise clear it
                    // again through DeactiveAutoManual.
                    isAutoManual = true;
                    break;
            }
        }

        private void DeactiveAutoManual()
        {
            if (IsTemporalMode) DeactiveSecuencialModeTemporaly();

            isAutoManual = false;
        }

        private void SetGearShift(int shift)
        {
            // Only one step per call is sent, so +2 becomes +1.
            shift = Mathf.Clamp(shift, -1, 1);
            SetData(Channel.Input, InputData.GearShift, shift);
        }

        public bool IsManual()
        {
            return Type() == GearboxType.Manual;
        }

        public bool IsAutomatic()
        {
            return !IsManual();
        }

        public int Gear()
        {
            return GetData(Channel.Vehicle, VehicleData.GearboxGear);
        }

        public bool IsShifting()
        {
            return vehicle.IsGearboxShifting();
        }

        public GearboxType Type()
        {
            Gearbox.Type type = gearbox.settings.type;
            // Converted by integer cast through GearboxEnumUtils.
            return type.ToGearboxType();
        }

        public GearboxAutomaticGear GetAutomaticMode()
        {
            AutomaticGear mode = (AutomaticGear) GetData(Channel.Vehicle, VehicleData.GearboxMode);
            return mode.ToAutomaticGear();
        }

        private int GetData(int channel, int id)
        {
            return vehicle.data.Get(channel, id);
        }

        private void SetData(int channel, int id, int value)
        {
            vehicle.data.Set(channel, id, value);
        }

        ~GearboxController()
        {
            // Runs only if ResolveDependencies supplied a coroutine service.
            coroutineService?.StopAllCoroutines(this);
        }

        #endregion
    }
}
