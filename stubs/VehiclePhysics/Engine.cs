// Stand-in for the vehicle physics package's Engine block: its specifications, settings and fuel supply, and
// no solver: it starts with the starter's ignition input and fuel flowing and works until the input drops to
// Off or the fuel runs out (a blocked fuel flow only keeps it from starting); then its rpm is the target rpm
// (automatic rpm) or follows the throttle from idle to the rpm limit, and its load, torque, power and fuel
// rate follow the throttle, its clutch locks as the rpm rises from idle; the vehicle controller that drives
// it tells of its stall.
using System;
using UnityEngine;

namespace VehiclePhysics
{
    public class Engine : Block
    {
        public class EngineSpecs
        {
            public float maxPowerRpm;
            public float limitRpm;
            public float idleRpm;
            public float maxPowerInKw;
            public float maxTorqueAtPeak;
        }

        public enum RpmLimiterMode { InjectionCut, InjectionLimit }

        [Serializable]
        public class Settings
        {
            public float idleRpm = 800f;
            public float maxRpm = 2400f;
            public float peakRpm = 1600f;
            public float peakRpmTorque = 1500f;
            public float frictionTorque = 100f;
            public float inertia = 1f;
            public float peakTorque = 1500f;
            public float fuelConsumptionAtIdle = 2f;
            public float maxFuelConsumption = 60f;
            public bool rpmLimiter;
            public RpmLimiterMode rpmLimiterMode = RpmLimiterMode.InjectionCut;
            public float rpmLimiterMax = 2400f;
            public bool canStall;
            public float stallRpm = 400f;
        }

        [Serializable]
        public class ClutchSettings
        {
        }

        public float maxPowerRpm = 6000f;
        public float fuelRatio = 1f;
        public bool fuelFlowBlocked;

        public Settings settings = new Settings();
        public ClutchSettings clutchSettings = new ClutchSettings();
        public int ignitionInput;
        public float throttleInput;
        public float damping;
        public bool autoRpms;
        public float targetRpms;

        private bool running;
        internal bool stalled;

        /// <summary>
        /// Starts when the ignition input is the starter (the key's Ignite, 4, or the package's start,
        /// 1) with fuel flowing; runs on (the key in Drive) until the ignition input drops to Off (0 or
        /// below) or the fuel runs out (a blocked fuel flow only keeps it from starting).
        /// </summary>
        public bool sensorWorking
        {
            get
            {
                if (ignitionInput <= 0 || fuelRatio <= 0f) running = false;
                else if (!running && !fuelFlowBlocked && (ignitionInput == 4 || ignitionInput == 1)) running = true;
                return running;
            }
        }
        /// <summary>
        /// Stopped by a stall (its vehicle's drive pulled it below its stall rpm), until it starts again.
        /// </summary>
        public bool sensorStalled => stalled && !sensorWorking;
        /// <summary>
        /// The starter is engaged while the ignition input is the starter (the key's Ignite, 4, or the
        /// package's start, 1).
        /// </summary>
        public bool sensorStarting => ignitionInput == 4 || ignitionInput == 1;
        public float sensorRpm => sensorWorking ? (autoRpms ? targetRpms : Mathf.Lerp(settings.idleRpm, RpmLimit, Mathf.Clamp01(throttleInput))) : 0f;
        public bool sensorRpmLimiter => sensorWorking && settings.rpmLimiter && sensorRpm >= settings.rpmLimiterMax;
        public float sensorLoad => sensorWorking ? Mathf.Clamp01(throttleInput) : 0f;
        public float sensorFlywheelTorque => CalculateTorque(sensorRpm, sensorLoad);
        public float sensorOutputTorque => sensorFlywheelTorque;
        public float sensorPower => sensorFlywheelTorque * sensorRpm * Mathf.PI / 30f / 1000f;
        public float sensorFuelRate => sensorWorking ? Mathf.Lerp(settings.fuelConsumptionAtIdle, settings.maxFuelConsumption, sensorLoad) / 3600f : 0f;
        /// <summary>
        /// How far its clutch is locked: open at idle and when stopped, locking as the rpm rises to the
        /// peak rpm.
        /// </summary>
        public float sensorClutchLock => sensorWorking ? Mathf.InverseLerp(settings.idleRpm, settings.peakRpm, sensorRpm) : 0f;

        private float RpmLimit => settings.rpmLimiter ? Mathf.Min(settings.rpmLimiterMax, settings.maxRpm) : settings.maxRpm;

        public void GetEngineSpecifications(ref EngineSpecs specs, float fuelRatio = 1f)
        {
            specs.maxPowerRpm = maxPowerRpm;
            specs.limitRpm = settings.maxRpm;
            specs.idleRpm = settings.idleRpm;
            specs.maxTorqueAtPeak = settings.peakTorque;
            specs.maxPowerInKw = settings.peakTorque * settings.peakRpm * Mathf.PI / 30f / 1000f;
        }

        /// <summary>
        /// The torque at an rpm and load: the peak torque times the load, none outside idle to max rpm.
        /// </summary>
        public float CalculateTorque(float rpm, float load)
        {
            return rpm <= 0f || rpm > settings.maxRpm ? 0f : settings.peakTorque * Mathf.Clamp01(load);
        }

        /// <summary>
        /// Litres per 100 km at the speed (m/s), from the fuel rate (litres per second).
        /// </summary>
        public float CalculateInstantFuelConsumption(float speed)
        {
            float kmPerSecond = Mathf.Abs(speed) / 1000f;
            return kmPerSecond > 0.0001f ? sensorFuelRate / kmPerSecond * 100f : 0f;
        }
    }
}
