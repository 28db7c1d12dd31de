/*
 * Extends IExcavator with a front bucket: its position, local rotation, input and opening check.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IExcavatorOpenableBucket : IExcavator
    {
        float FrontBucketPosition { get; }
        Quaternion FrontBucketLocalRotation { get; }
        void SetFrontBucketInput(float input);
        float GetFrontBucketInput();
        bool IsBucketOpeningWorking();
    }
}
