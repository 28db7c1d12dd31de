/*
 * Derives normalized vibration signals from vehicle data channels and wheel state. Vibration
 * groups three sensors that share one vehicle: engine vibration from rpm and engine channels,
 * ground vibration from per-wheel surface roughness, speed and load, and an on/off ABS signal.
 * SetVehiclePhysics must reach each part before Sample, and the engine part also caches its max,
 * idle and min rpm there.
 */
using System;
using EdyCommonTools;
using UnityEngine;
using UnityEngine.Assertions;
using VehiclePhysics;

namespace VehicleDynamics.Sensor
{
    [Serializable]
    public class AbsVibration : ISensor
    {
        [HideInInspector] public float vibrationNormalized = 0;
        VehicleBase vehicle;

        public void Sample()
        {
            ComputeVibrationNormalized();
        }

        private void ComputeVibrationNormalized()
        {
            // Channel values are integers; brake input is divided by 10000, so the 0.1 threshold
            // below means a raw value above 1000.
            var absEngaged = vehicle.data.Get(Channel.Vehicle, VehicleData.AbsEngaged) == 1;
            var brake_input = vehicle.data.Get(Channel.Input, InputData.Brake) / 10_000f;

            // Binary output: 1 only while braking past that threshold with ABS engaged.
            vibrationNormalized = brake_input > 0.1f && absEngaged ? 1 : 0;
        }

        public void SetVehiclePhysics(VehicleBase v)
        {
            vehicle = v;
        }
    }

    [Serializable]
    public class EngineVibration : ISensor
    {
        [Range(0, 2)] public float intesityModifier = 1;
        [Range(0, 1)] public float intesityNonLinearBias = 0.5f;

        [Header("These settings will be ignore if they could be gotten from vehicle")]
        public float defaultMaxRpm = 5000;
        public float defaultIdleRpm = 400;
        public float defaultMinRpm = 1000;

        [HideInInspector] public float rpmNormalized = 0;
        [HideInInspector] public float vibrationRaw = 0;
        [HideInInspector] public float vibrationNormalized = 0;
        [HideInInspector] public float startVibrationNormalized = 0;
        [HideInInspector] public float stallVibrationNormalized = 0;
        [HideInInspector] public float stopVibrationNormalized = 0;
        VehicleBase vehicle;
        /// <summary>
        /// Refreshed first in Sample, and every compute step below reads it.
        /// </summary>
        float rpm;
        float maxRpm;
        float idleRpm;
        float minRpm;
        
        public void Sample()
        {
            rpm = Utils.GetRpm(vehicle);
            ComputeVibrationRaw();
            ComputeVibrationNormalized();
            ComputeOtherEngineVibrations();
        }

        void ComputeVibrationRaw()
        {
            var engineKey = Get(Channel.Vehicle, VehicleData.EngineWorking);
            // A zero max rpm or an engine-working value below 1 gives 0, which also avoids
            // dividing by zero.
            if (Mathf.Approximately(maxRpm, 0) || engineKey < 1)
            {
                vibrationRaw = 0f;
                rpmNormalized = vibrationRaw;
                return;
            }

            // Example: 2500 over a max of 5000 gives 0.5, used both as the rpm ratio and as raw
            // intensity; it is not clamped above max.
            vibrationRaw = rpm / maxRpm;
            rpmNormalized = vibrationRaw;
        }

        void ComputeVibrationNormalized()
        {
            // Under 50 rpm the main vibration is silenced even if the raw value is nonzero.
            if (HasEngineResidualRpms())
            {
                vibrationNormalized = 0f;
                return;
            }

            var intensity = vibrationRaw;
            intensity = BiasedRatio.BiasedLerpRaw(intensity, intesityNonLinearBias);
            // A modifier up to 2 can push the shaped value past 1, which the clamp caps.
            intensity *= intesityModifier;

            vibrationNormalized = Mathf.Clamp(intensity, 0, 1);
        }

        private bool HasEngineResidualRpms()
        {
            const float bias = 50;
            return rpm < bias;
        }

        void ComputeOtherEngineVibrations()
        {
            var key = Get(Channel.Input, InputData.Key);
            var engineWorking = Get(Channel.Vehicle, VehicleData.EngineWorking);
            // Engine load is scaled down by 1000 before the load thresholds are applied.
            var engineLoad = Get(Channel.Vehicle, VehicleData.EngineLoad) / 1000f;
            // All three require rpm at least 10 below idle; start and stop also need rpm above 5,
            // while stall needs rpm above minRpm.
            ComputeStartVibrationNormalized(AreRpmLessThanIdle(5), engineWorking, engineLoad);
            ComputeStallVibrationNormalized(AreRpmLessThanIdle(minRpm), key, engineLoad);
            ComputeStopVibrationNormalized(AreRpmLessThanIdle(5), key, engineLoad);
        }

        private bool AreRpmLessThanIdle(float minLimit, float maxOffset = 10)
        {
            return rpm + maxOffset < idleRpm && rpm > minLimit;
        }

        void ComputeStartVibrationNormalized(bool rpmLessThanIdle, int engineWorking, float engineLoad)
        {
            var engineOff = engineWorking == 0;
            var hasLoad = engineLoad > 0;
            startVibrationNormalized = rpmLessThanIdle && engineOff && hasLoad ? 1 : 0;
        }

        void ComputeStallVibrationNormalized(bool rpmLessThanIdle, int key, float engineLoad)
        {
            var hasLoad = engineLoad > 0;
            // Key value 1 is treated as off, for both stall and stop.
            var engineNotOff = key != 1;
            if (rpmLessThanIdle && hasLoad && engineNotOff)
            {
                // t is rpm's clamped position between minRpm and idleRpm, and the output is 1 − t,
                // e.g. min 300, idle 500 and rpm 350 give 0.75.
                var t = Mathf.InverseLerp(minRpm, idleRpm, rpm);
                stallVibrationNormalized = Mathf.Lerp(1f, 0f, t);
                return;
            }
            stallVibrationNormalized = 0;
        }

        void ComputeStopVibrationNormalized(bool rpmLessThanIdle, int key, float engineLoad)
        {
            var noLoad = engineLoad < 0.05f;
            var engineNotOff = key != 1;
            if (rpmLessThanIdle && noLoad && engineNotOff)
            {
                var t = Mathf.InverseLerp(minRpm, idleRpm, rpm);
                // The opposite direction from stall: the output is t, then shaped with a fixed
                // bias of 0.02.
                stopVibrationNormalized = Mathf.Lerp(0f, 1f, t);
                stopVibrationNormalized = BiasedRatio.BiasedLerpRaw(stopVibrationNormalized, 0.02f);
                return;
            }
            stopVibrationNormalized = 0;
        }

        int Get(int channel, int id)
        {
            return vehicle.data.Get(channel, id);
        }
        public void SetVehiclePhysics(VehicleBase vehicleBase)
        {
            vehicle = vehicleBase;
            // The inspector defaults are passed to these lookups, and the results stay cached
            // until the next call.
            maxRpm = Utils.GetMaxRpm(vehicle, defaultMaxRpm);
            idleRpm = Utils.GetIdleRpm(vehicle, defaultIdleRpm);
            minRpm = Utils.GetMinRpm(vehicle, defaultMinRpm);
        }
    }

    [Serializable]
    public class GroundVibration : ISensor
    {
        [Range(0, 2)] public float intensityModifier = 1;

        [Range(0, 20)] public float normalizationMaxSpeed = 15;
        [Range(0, 1)] public float intesityNonLinearBias = 0.5f;
        [HideInInspector] public float vibrationNormalized = 0;
        VehicleBase vehicle;

        public void Sample()
        {
            ComputeVibrationNormalized();
        }
        private void ComputeVibrationNormalized()
        {
            var wheelsRaw = 0f;

            for (int i = 0; i < vehicle.wheelCount; i++)
            {
                var wheelVibration = 0.0f;
                var state = vehicle.wheelState[i];
                // Wheels with no material or no custom data add 0 but still count in the average
                // below.
                if (state.groundMaterial != null && state.groundMaterial.customData != null)
                {
                    // The assert only fires when Unity assertions are enabled; any other type
                    // makes the as-cast null.
                    Assert.IsTrue(state.groundMaterial.customData is ExtendedGroundMaterial);
                    wheelVibration = (state.groundMaterial.customData as ExtendedGroundMaterial).rough;
                    // Wheel speed plus absolute slip y is mapped to 0..1 over
                    // normalizationMaxSpeed: 6 plus 1.5 over 15 gives 0.5.
                    var speed_factor =
                     Mathf.InverseLerp(0, normalizationMaxSpeed,
                      state.wheelVelocity.magnitude + Mathf.Abs(state.tireSlip.y));

                    // Example: roughness 0.8, speed factor 0.5 and load 1 give 0.4 for that wheel.
                    wheelVibration = wheelVibration * speed_factor * state.normalizedLoad;
                }
                wheelsRaw += wheelVibration;
            }

            // Averaged over all wheels, airborne or bare ones included; a wheel count of zero
            // gives NaN.
            var value = wheelsRaw / vehicle.wheelCount;

            value *= intensityModifier;
            vibrationNormalized = BiasedRatio.BiasedLerpRaw(value, intesityNonLinearBias);
        }

        public void SetVehiclePhysics(VehicleBase v)
        {
            vehicle = v;
        }

    }
    [Serializable]
    public class Vibration : ISensor, IVehiclePhysicsReliant
    {
        public EngineVibration engineVibration;
        public GroundVibration groundVibration;
        public AbsVibration absVibration;

        /// <summary>
        /// The parts share only the vehicle reference, so their order does not change any result.
        /// </summary>
        public void Sample()
        {
            engineVibration.Sample();
            groundVibration.Sample();
            absVibration.Sample();
        }

        public void SetVehiclePhysics(VehicleBase v)
        {

            // Each part holds its own vehicle reference, so all three must receive it before
            // sampling.
            engineVibration.SetVehiclePhysics(v);
            groundVibration.SetVehiclePhysics(v);
            absVibration.SetVehiclePhysics(v);
        }
    }
}
