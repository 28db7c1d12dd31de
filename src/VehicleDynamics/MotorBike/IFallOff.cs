/*
 * Declares falling off and getting up, with a flag for the current state.
 */
namespace VehicleDynamics.MotorBike
{
    public interface IFallOff
    {
        bool IsFallOff { get; }
        void FallOff();
        void GetUp();
    }
}
