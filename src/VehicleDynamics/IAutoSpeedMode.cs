/*
 * Describes speed preselection: the active mode, set state and target speed, a floating-dump flag,
 * and mode, accel and res/decel commands.
 */
namespace VehicleDynamics
{
    public interface IAutoSpeedMode
    {
        PreselectionAutoSpeedMode ActiveAutoSpeedMode { get; }
        bool IsSpeedSetActive { get; }
        float TargetSpeed { get; }
        bool DumpIsFloating { get; set; }
        void SetSwitch(PreselectionAutoSpeedMode switchMode);
        void SetMode(PreselectionAutoSpeedMode newMode);
        void SetAccel();
        void ResDecel();
    }
}
