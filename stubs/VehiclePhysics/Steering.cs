// Stand-in for the vehicle physics package's Steering block: keeps the steering input and turns the wheels
// added to it by the input times the maximum steer angle and their ratio.
using System.Collections.Generic;

namespace VehiclePhysics
{
    public class Steering
    {
        public class Settings
        {
            public float maxSteerAngle = 35f;
        }

        public enum SteeringMode { Disabled, Steerable }

        private readonly List<(VehicleBase.WheelState wheel, float ratio)> wheels = new List<(VehicleBase.WheelState, float)>();

        public Settings settings = new Settings();
        public float steerInput;

        public void AddWheel(VehicleBase.WheelState wheelState, UnityEngine.Vector3 localPosition, SteeringMode mode, float ratio)
        {
            if (mode == SteeringMode.Steerable) wheels.Add((wheelState, ratio));
        }

        public void DoUpdate()
        {
            foreach (var (wheel, ratio) in wheels) wheel.steerAngle = steerInput * settings.maxSteerAngle * ratio;
        }
    }
}
