// Stand-in for the vehicle physics package's ElectricMotor block: no solver; its sensors follow its inputs (load from throttle and limiter, rpm from load and gear up to the maximum, torque and power from the load).
using UnityEngine;

namespace VehiclePhysics
{
    public class ElectricMotor
    {
        public class Settings
        {
            public float maxRpm = 10000f;
            public float maxTorque = 300f;
        }

        public Settings settings = new Settings();
        public float limiterInput = 1f;
        public bool limitRpm;
        public float limitRpmTarget;
        public int gearInput;
        public float throttleInput;
        public float brakePressure;

        public float sensorLoad => gearInput == 0 ? 0f : Mathf.Clamp01(throttleInput) * limiterInput;
        public float sensorRpm => sensorLoad * (limitRpm ? Mathf.Min(limitRpmTarget, settings.maxRpm) : settings.maxRpm) * gearInput;
        public float sensorRotorTorque => sensorLoad * settings.maxTorque;
        public float sensorElectricalPower => sensorRotorTorque * Mathf.Abs(sensorRpm) * Mathf.PI / 30f;
        public bool sensorTorqueLimited => limiterInput < 1f;
    }
}
