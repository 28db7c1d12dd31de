/*
 * Declares reads of the driver controls: throttle, clutch, brake, handbrake, retarder and key. It
 * also has setters for the clutch pedal, a hidden brake and the brake bus channel.
 */
namespace VehicleDynamics
{
    public interface IVehicleInput
    {
        bool IsTrailerBrake { get; }
        void SetClutchPedal(float value);
        void SetHiddenBrake(float value);
        void SetBrakeBusChannel(int channel);
        float Throttle();
        float ClutchPedal();
        float Brake();
        bool IsBraking();
        bool IsHandbrake();
        int RetarderPosition();
        int KeyState();
    }
}
