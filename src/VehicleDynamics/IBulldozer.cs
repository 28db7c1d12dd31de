/*
 * Describes a bulldozer's contra-rotation flag and its idle-control and decelerator inputs, each
 * of which can be read and set.
 */
namespace VehicleDynamics
{
    public interface IBulldozer
    {
        bool IsContraRotating { get; set; }
        float IdleControlInput { get; }
        float DeceleratorControlInput { get; }
        void SetIdleControlInput(float input);
        void SetDeceleratorInput(float input);
    }
}
