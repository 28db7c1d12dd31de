/*
 * Declares the lift and tilt controls that IMachineryBlade and IRipper build on: the input,
 * position and local rotation of each.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IWheelLoaderWrapperBase
    {
        float LiftInput { get; }
        float TiltInput { get; }
        float LiftPosition { get; }
        float TiltPosition { get; }
        Quaternion LiftLocalRotation { get; }
        Quaternion TiltLocalRotation { get; }
        void SetLiftInput(float input);
        void SetTiltInput(float input);
    }
}
