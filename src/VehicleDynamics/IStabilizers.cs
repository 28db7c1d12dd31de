/*
 * Declares left and right stabilizers, each with an input, a position ratio and a Vector3
 * position, plus a motion check.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IStabilizers
    {
        float LefttInput { get; }
        float RightInput { get; }
        float LeftPositionRatio { get; }
        float RightPositionRatio { get; }
        Vector3 LeftPosition { get; }
        Vector3 RightPosition { get; }
        void SetLeftInput(float input);
        void SetRightInput(float input);
        bool IsMoving();
    }
}
