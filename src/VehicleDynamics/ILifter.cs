/*
 * Declares a fork lifter's contract: settable normalized speed commands for each fork motion,
 * read-only lift and tilt readings with activity flags, fork separation and a movement lock.
 */
namespace VehicleDynamics
{
    /// <summary>
    /// A fork lifter as its operator and its audio and animations see it.
    /// </summary>
    public interface ILifter
    {
        float NormalizedLifterSpeedCmd { get; set; }
        float NormalizedTiltSpeedCmd { get; set; }
        float NormalizedSideSpeedCmd { get; set; }
        float NormalizedShiftSpeedCmd { get; set; }
        float NormalizedOpenForkSpeedCmd { get; set; }
        float NormalizedLiftValue { get; }
        /// <summary>
        /// ForkliftAnimationHandler multiplies this by 100 for ForkHeightInCms, so 0.5 reads as 50
        /// cm.
        /// </summary>
        float LiftValue { get; }
        float TiltValue { get; }
        bool IsMoving { get; }
        bool IsLifting { get; }
        bool IsLiftActive { get; }
        bool IsSideActive { get; }
        bool IsTiltActive { get; }
        bool IsShiftActive { get; }
        void SetForkSeparation(int index);
        void LockAnyMovement(bool isLocked);
    }
}
