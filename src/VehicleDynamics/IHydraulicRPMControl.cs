/*
 * Declares engine rpm control for hydraulics: a power mode, an accelerator value that can be
 * locked to a fixed value, idle mode, breakdown behaviour, and a feedback update from the
 * hydraulics.
 */
namespace VehicleDynamics
{
    public interface IHydraulicRPMControl
    {
        HydraulicRPMControl.Mode PowerMode { get; }
        bool IsIdling { get; }
        bool IsIdleModeActive { get; }
        void SetMode(HydraulicRPMControl.Mode newMode);
        void SetAccelerator(float value);
        float GetAccelerator();
        void SetBreakdownBehaviour(bool enable);
        void LockAcceleratorToValue(bool isLocked, float value);
        void UpdateIdlingMode(bool idleMode);
        void UpdateHydraulicsRpmFeedback();
    }
}
