/*
 * Describes a forklift's forks: lift, tilt, side-shift and forward-shift readings and inputs, and
 * checks for lifting and moving. It also covers the tines lights, the tines point input, the
 * visual transform, the pallet controller and the current movement.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IFork
    {
        float Lift { get; }
        float Tilt { get; }
        float SideShift { get; }
        float ForwardShift { get; }
        bool IsLifting { get; }
        bool TinesLights { get; }
        Transform GetVisual();
        ForkPalletController GetPalletController();
        void SetLiftInput(float liftInput);
        void SetTiltInput(float tiltInput);
        void SetSideShifter(float sideShifterInput);
        void SetForwardShifter(float forwardShifterInput);
        void SetTinesPoint(bool tinesPointsInput);
        bool IsMoving();
        Movement GetMovement();
    }
}
