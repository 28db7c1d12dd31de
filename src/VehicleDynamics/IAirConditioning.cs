/*
 * Describes the air conditioning controls: four levers that each take a float, the fan speed
 * setting and the air switch.
 */
namespace VehicleDynamics
{
    public interface IAirConditioning
    {
        void SetAirLever1(float value);
        void SetAirLever2(float value);
        void SetAirLever3(float value);
        void SetAirLever4(float value);
        void SetFanSpeed(FanSpeedState speed);
        void SetAirSwitch(bool state);
    }
}
