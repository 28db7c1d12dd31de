/*
 * Declares a wheel loader's boom and bucket: enable switches, inputs, positions and local
 * rotations, plus the steering's local rotation.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IWheelLoader
    {
        bool ArmEnabled { get; set; }
        bool BucketEnabled { get; set; }
        float BoomPosition { get; }
        float BucketPosition { get; }
        Quaternion BoomLocalRotation { get; }
        Quaternion BucketLocalRotation { get; }
        Quaternion SteeringLocalRotation { get; }
        void SetBoomInput(float input);
        void SetBucketInput(float input);
    }
}
