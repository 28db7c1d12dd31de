/*
 * Declares the controls of a motor grader. Inputs cover articulation and its auto-centering, front
 * wheel lean, both lift cylinders, drawbar shift, circle rotation, and moldboard tip and side
 * shift. Normalized positions are read back, and a switch blocks all inputs.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IMotograder
    {
        bool InputsBlocked { get; set; }
        float ArticulationNormalizedPosition { get; }
        float DrawbarShiftNormalizedPosition { get; }
        float CircleNormalizedPosition { get; }
        float MolboardTipNormalizedPosition { get; }
        float MoldboardSideShiftNormalizedPosition { get; }
        float SteerNormalizedPosition { get; }
        void SetArticulationInput(float input);
        void SetArticulationAutoCenterInput(bool autocenter);
        void SetFrontWheelsLeanInput(float input);
        void SetLeftLiftCylinderInput(float input);
        void SetRightLiftCylinderInput(float input);
        void SetDrawbarShiftInput(float input);
        void SetCircleRotationInput(float input);
        void SetMoldboardTipInput(float input);
        void SetMoldboardSideShiftInput(float input);
    }
}
