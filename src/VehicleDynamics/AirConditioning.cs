using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The cab's air conditioning: where its four air levers stand (0 to 1), the fan speed and
    /// the air switch.
    /// </summary>
    public class AirConditioning : MonoBehaviour, IAirConditioning
    {
        public float[] AirLevers { get; } = new float[4];
        public FanSpeedState FanSpeed { get; private set; }
        public bool AirSwitch { get; private set; }

        public void SetAirLever1(float value) => AirLevers[0] = Mathf.Clamp01(value);

        public void SetAirLever2(float value) => AirLevers[1] = Mathf.Clamp01(value);

        public void SetAirLever3(float value) => AirLevers[2] = Mathf.Clamp01(value);

        public void SetAirLever4(float value) => AirLevers[3] = Mathf.Clamp01(value);

        public void SetFanSpeed(FanSpeedState speed) => FanSpeed = speed;

        public void SetAirSwitch(bool state) => AirSwitch = state;
    }
}
