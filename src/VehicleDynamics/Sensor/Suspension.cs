/*
 * Measures how fast the wheels' suspension compression is changing and turns that into a debounced
 * stable flag. Each Sample computes stability as the mean per-second change of clamped compression
 * across all wheels. It then updates a FilteredSignalEdge whose handlers set isStable.
 * SetVehiclePhysics must run first to size the history array and wire those handlers.
 */
using System;
using UnityEngine;
using EdyCommonTools;
using VehiclePhysics;
using UnityEngine.Assertions;
namespace VehicleDynamics.Sensor
{
    [Serializable]
    public class Suspension : ISensor, IVehiclePhysicsReliant
    {
        [Range(0.01f, 0.25f)] public float minStability = 0.15f;
        [Range(0.1f, 2f)] public float minStabilityTime = 0.5f;
        /// <summary>
        /// Lower means steadier; 1 is reported until the vehicle and its wheels count as ready.
        /// </summary>
        [HideInInspector] public float stability = 1;
        [HideInInspector] public bool isStable;
        VehicleBase vehicle;
        float[] lastSupensionCompression;
        bool wheelsInitialized = false;
        FilteredSignalEdge suspensionCurveAnalysis;

        public void Sample()
        {
            ComputeStability();
            suspensionCurveAnalysis.Update();
        }
        void ComputeStability()
        {
            if (!CheckVehicleReady())
            {
                stability = 1;
                return;
            }
            var stabilty_sum = 0.0f;
            for (int i = 0; i < vehicle.wheelCount; i++)
            {
                var compression = vehicle.wheelState[i].suspensionCompression;
                compression = Mathf.Clamp01(compression);
                // Example: compression 0.40 after 0.38 over a 0.02 s step gives 1.0 per second.
                var compression_velocity = Mathf.Abs(compression - lastSupensionCompression[i]);
                compression_velocity /= Time.deltaTime; // Divide by time to get delta per second
                stabilty_sum += compression_velocity;
                lastSupensionCompression[i] = compression;
            }
            stability = stabilty_sum / vehicle.wheelCount;
        }
        bool CheckVehicleReady()
        {
            if (!vehicle.initialized) return false;
            if (wheelsInitialized) return true;

            bool allWheelsInitialized = true;
            for (int i = 0; i < vehicle.wheelCount; i++)
            {
                var wheelState = vehicle.wheelState[i];
                var compression = wheelState.suspensionCompression;
                var hidden = wheelState.wheelCol.hidden;
                compression = Mathf.Clamp01(compression);
                // A wheel counts as ready when compressed past 0.05, when its radius is under
                // 0.03, or when it is hidden; once all pass, the flag latches true and this loop
                // stops running.
                allWheelsInitialized &= compression > 0.05f || wheelState.wheelCol.radius < 0.03f || hidden;
            }
            wheelsInitialized = allWheelsInitialized;
            return wheelsInitialized;
        }
        public void SetVehiclePhysics(VehicleBase v)
        {
            vehicle = v;
            lastSupensionCompression = new float[vehicle.wheelCount];
            // minStability is read through the lambda on every check, while minStabilityTime is
            // passed by value here, so only the first follows later inspector edits.
            suspensionCurveAnalysis = new FilteredSignalEdge(() => stability < minStability, minStabilityTime, 0.2f);
            suspensionCurveAnalysis.OnHigh += () => isStable = true;
            suspensionCurveAnalysis.OnLow += () => isStable = false;
        }
    }
}
