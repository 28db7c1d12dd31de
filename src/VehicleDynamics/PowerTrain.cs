/*
 * Serializable engine and transmission model, advanced by each call to OnUpdate. It starts the
 * engine when ignition is enabled and commanded and fuel is available, and stops it when ignition
 * or fuel goes away. It looks up torque and gear ratio for the current gear, derives engine RPM
 * from wheel speed and throttle, and produces output torque. BlockFuelFlow and SetFuelRatio gate
 * the fuel, and getFuelRate scales a nominal consumption by RPM.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VehicleDynamics
{
    [Serializable]
    public class PowerTrain 
    {
        //Inputs
        [Header("Configuration")]
        public AnimationCurve GearsRatios;
        public List<AnimationCurve> TorqueCurves;

        public float GearRatio = 2.66f;
        public float TransmissionEfficiency = 1.0f;
        public float MaxRPM = 1600f;
        public float IdleRPM = 300f;
        public float nominalRPM = 2700f;
        public float nominalFuelConsumption = 0.94f;
        [SerializeField]
        [Tooltip("Multiplies the normalized RPMs as a measure of normalized engine vibration")]
        private float vibrationRPMFactor = 1.0f;

        [SerializeField] public bool IgnitionCmd;
        public bool IgnitionEnabled = false;

        private bool EngineRunning = false;
        public double internalLossTorque = 500;

        [Header("Inputs")]
        public int gear = 0;
        [Tooltip("Powertrain enabled gets throttle input and provides output torque")]
        public bool PowerTrainEnabled = true;
        [Range(0, 1)]
        public float Throttle;
        [Tooltip("0 = no power transmission between engine and wheels (clutch pedal pushed)")]
        public float ClutchEngaged;

        // Outputs
        [Header("Outputs")]
        public float EngineRpm;
        public float EngineTorque;
        public float MaxTorque;
        public float OutputTorque;

        // outputs for temperatures
        public float engineTemperature = 90f;
        public float refrigerantTemperature = 90f;

        // managed inputs
        [Header("Managed inputs")]
        public float FuelRatio = 1;
        public float OutputRpm;
        public bool FuelBlocked;
        public int isEngaged = 1;
        
        public float rpmFromWheels;
        public float rpmFromThrottle;

        public bool IsRunning {
            get { return EngineRunning; }
        }

        public float normalizedVibration {
            get {
                if (IsRunning)
                    return vibrationRPMFactor*normalizedRPM;
                else
                    return 0;
            }
        }

        private bool hasFuel => !FuelBlocked && FuelRatio > 0 && PowerTrainEnabled && IgnitionEnabled;

        private float normalizedRPM => EngineRpm / MaxRPM;
        
        public void OnUpdate()
        {
            // Starting needs IgnitionCmd, but a running engine keeps going after IgnitionCmd
            // drops; only losing ignition or fuel stops it.
            if (!EngineRunning && IgnitionEnabled && IgnitionCmd && hasFuel) {
                EngineRunning = true;
            }

            if (EngineRunning && (!IgnitionEnabled || !hasFuel)) {
                EngineRunning = false;
                
            }

            if (gear >= 0 && gear < TorqueCurves.Count){
                // The curve is sampled at RPM/1000 and its value is scaled by 1000. An
                // out-of-range gear zeroes MaxTorque but leaves GearRatio at its previous value.
                MaxTorque = TorqueCurves[gear].Evaluate(EngineRpm / 1000) * 1000;
                GearRatio = GearsRatios.Evaluate(gear);

            } else {
                MaxTorque = 0;
            }

            // A ratio within ±0.1 counts as neutral and forces the clutch open, which zeroes
            // rpmFromWheels and OutputTorque.
            if (GearRatio <= 0.1 && GearRatio >= -0.1) {
                isEngaged = 0;
                ClutchEngaged = 0;
            } else {
                isEngaged = 1;
            }

            rpmFromWheels = Mathf.Abs(OutputRpm * GearRatio) * TransmissionEfficiency * ClutchEngaged;

            if (EngineRunning)
            {
                rpmFromThrottle = Throttle* MaxRPM;
                // With the clutch open, throttle sets the RPM: MaxRPM 1600, throttle 0.5 and
                // clutch 0 give 800. With the clutch fully engaged, only wheel speed counts,
                // clamped to IdleRPM..MaxRPM.
                EngineRpm = Mathf.Clamp(rpmFromWheels + rpmFromThrottle * (1 - ClutchEngaged),
                    IdleRPM, MaxRPM);
                engineTemperature = 90;
                refrigerantTemperature = engineTemperature - 10;
            }
            else
            {
                // Throttle is cleared while stopped, so EngineTorque and OutputTorque are 0 for
                // this update.
                Throttle = 0;
                EngineRpm = Mathf.Clamp(rpmFromWheels, 0, MaxRPM);
                engineTemperature = 15;
                refrigerantTemperature = 15;
            }

            EngineRpm = Mathf.Floor(EngineRpm);
            EngineTorque = MaxTorque * Throttle;
            OutputTorque = EngineTorque * ClutchEngaged * GearRatio * TransmissionEfficiency;
        }

        public void BlockFuelFlow(bool isBlocked) {
            FuelBlocked = isBlocked;
        }

        public void SetFuelRatio(float ratio) {
            // While fuel is blocked the ratio stays frozen, and requests are dropped rather than
            // queued.
            if (!FuelBlocked) FuelRatio = Mathf.Clamp01(ratio);
        }
        
        public float getFuelRate() {
            if (IsRunning)
            {
                // Scales linearly with RPM: 1350 rpm with nominal 2700 and 0.94 gives 0.47.
                return (EngineRpm / nominalRPM) * nominalFuelConsumption;
            }
            else
            {
                return 0;
            }
        }

    }
}
