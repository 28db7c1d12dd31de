/*
 * Declares a gearbox's controls and state. It has forward and reverse gear counts and blocking,
 * and it shifts in manual, automatic or sequential mode, by absolute gear or relative shift, plus
 * automatic mode selection and handbrake parking.
 */
namespace VehicleDynamics
{
    public interface IGearbox
    {
        bool IsBlocked { get; }
        int ForwardGearCount { get; }
        int ReverseGearCount { get; }
        bool IsTemporalMode { get; }
        bool AutomaticGearUpRequiresThrottle { get; set; }
        void SetBlocked(bool blocked);
        void SetHandBrakeParking(int mode);
        void SetAutoManualButton();
        /// <summary>
        /// Returns a bool, unlike the other setters, so an implementation can report that the
        /// requested gear was not taken.
        /// </summary>
        bool SetManualGear(int gear);
        void ShiftManualGear(int shift);
        void SetAutomaticMode(int mode);
        void ShiftAutomaticMode(int shift);
        void ShiftSecuencialGear(int shift);
        bool IsManual();
        bool IsAutomatic();
        int Gear();
        bool IsShifting();
        GearboxType Type();
        GearboxAutomaticGear GetAutomaticMode();
    }
}
