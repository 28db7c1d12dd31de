/*
 * Describes control of an excavator's digging joints. Swing, boom, arm and bucket each have an
 * input setter and getter, a position, a local rotation and a working check. Flags cover enabling,
 * the bucket and swing locks, the aguilon and ISO/SAE modes, and blocked inputs. Speed rates can
 * be set per joint or overall.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IExcavator
    {
        bool Enabled { get; set; }
        bool AguilonMode { get; }
        bool BucketLocked { get; set; }
        bool SwingBlocked { get; set; }
        bool InputsBlocked { get; }
        bool IsoSaeMode { get; set; }
        float SwingPosition { get; }
        float BoomPosition { get; }
        float ArmPosition { get; }
        float BucketPosition { get; }
        Quaternion SwingLocalRotation { get; }
        Quaternion BoomLocalRotation { get; }
        Quaternion ArmLocalRotation { get; }
        Quaternion BucketLocalRotation { get; }
        Excavator.ShovelType ExcavatorType();
        void SetSwingSpeedRate(float value);
        void SetBoomSpeedRate(float value);
        void SetArmSpeedRate(float value);
        void SetAguilonMode(bool enable);
        /// <summary>
        /// Takes the object doing the blocking along with the flag.
        /// </summary>
        void SetBlocked(object blocker, bool blocked);
        /// <summary>
        /// Takes an identity object along with the overall rate.
        /// </summary>
        void SetOverallSpeedRate(object identity, float rate);
        void EnableParametersEditing(bool enable);
        void SetSwingInput(float input);
        void SetBoomInput(float input);
        void SetArmInput(float input);
        void SetBucketInput(float input);
        float GetSwingInput();
        float GetBoomInput();
        float GetArmInput();
        float GetBucketInput();
        bool IsSwingWorking();
        bool IsBoomWorking();
        bool IsArmWorking();
        bool IsBucketWorking();
    }
}
