/*
 * Estimates a steering self-alignment torque from the grounded steerable wheels. SetVehiclePhysics
 * must run first: it stores the vehicle and builds one WheelData per wheel whenever the wheel
 * count differs from the list. Each Sample has every WheelData compute its torque from the forward
 * slip difference across the tire width. It then sums torques and grip, averages grip over the
 * steerable wheels, and scales the result into a raw and a bias-shaped normalized output.
 */
using System.Collections.Generic;
using System;
using EdyCommonTools;
using System.Linq;
using UnityEngine;
namespace VehicleDynamics.Sensor
{
    [Serializable]
    public class SelftAlignmentTorque : ISensor, IVehiclePhysicsReliant
    {
        public void Sample()
        {
            // Wheels that are not steerable or not grounded reset to zero here, so they add
            // nothing to either sum below.
            wheelsData.ForEach(w => w.ComputeAligmentTorque(logicalTireWidth, weightIntensity));

            var aligmentTorqueSummatory = 0f;
            var gripRatioSummatory = 0f;
            for (int i = 0, c = wheelsData.Count; i < c; i++)
            {
                aligmentTorqueSummatory += wheelsData[i].selfAlignmentTorque;
                gripRatioSummatory += wheelsData[i].gripRatio;
            }
            // Grip is summed over all wheels, but the others hold 0, so dividing by the steerable
            // count gives their mean grip; with none steerable the division is skipped and the
            // zero torque sum keeps the output at 0.
            var steerableWheelCount = wheelsData.Count(w => w.IsSteerable());
            if (steerableWheelCount > 0) gripRatioSummatory /= steerableWheelCount;

            // Example: torques 0.2 and -0.05 sum to 0.15; with forceIntensity 1 and mean grip 0.8,
            // raw is 0.12.
            rawSelfAlignment = aligmentTorqueSummatory * forceIntensity * gripRatioSummatory;

            // The raw value stays available separately for callers that want it unshaped.
            normalizedSelfAlignment = BiasedRatio.BiasedLerpRaw(rawSelfAlignment, nonLinearBias);
        }
        private void InitializeWheelData()
        {
            // Passing the wheel count as capacity lets the loop below create exactly one entry per
            // wheel index.
            wheelsData = new List<WheelData>(vehicle.wheelState.Length);
            for (int i = 0; i < wheelsData.Capacity; i++)
            {
                var wheelData = new WheelData(vehicle, i);
                wheelsData.Add(wheelData);
            }
        }

        VehiclePhysics.VehicleBase vehicle;
        public float logicalTireWidth = 0.3f;
        [Range(0, 2)] public float weightIntensity = 1.5f;
        [Range(0, 1)] public float nonLinearBias = 0.7f;
        [Range(0, 2)] public float forceIntensity = 1f;
        private List<WheelData> wheelsData = new List<WheelData>();
        [HideInInspector] public float normalizedSelfAlignment = 0;
        [HideInInspector] public float rawSelfAlignment = 0;

        public void SetVehiclePhysics(VehiclePhysics.VehicleBase v)
        {
            vehicle = v;
            // Rebuilds only when the count differs, so calls with the same wheel count keep the
            // existing entries.
            if (vehicle.wheelState.Length != wheelsData.Count) InitializeWheelData();
        }
        [Serializable]
        public class WheelData
        {
            public float selfAlignmentTorque;
            public float weightRatio;
            public float gripRatio;
            private readonly VehiclePhysics.VehicleBase vehicle;
            private readonly int wheelIndex;
            /// <summary>
            /// Indexes the vehicle's wheel array on each access instead of holding a snapshot.
            /// </summary>
            private VehiclePhysics.VehicleBase.WheelState WheelState { get => vehicle.wheelState[wheelIndex]; }

            public WheelData(VehiclePhysics.VehicleBase vehicle, int wheelIndex)
            {
                this.wheelIndex = wheelIndex;
                this.vehicle = vehicle;
                // Starts zeroed so a new entry reports nothing until it is computed.
                Reset();
            }

            /// <summary>
            /// A wheel counts only while grounded, so airborne steered wheels drop out of the
            /// torque and the grip average.
            /// </summary>
            public bool IsSteerable() => WheelState.grounded && WheelState.steerable;
            public void ComputeAligmentTorque(float logicalTireWidth, float weightIntensity)
            {
                if (IsSteerable())
                {
                    var state = WheelState;

                    // Sample two points at each side of the tire 
                    // to consider the effect of the camber
                    var point0 = state.wheelCol.visualHit.point;
                    // Half the logical width along the contact's sideways direction: with 0.3,
                    // each sample point lies 0.15 from the hit point.
                    var logicalTireVec = state.hit.sidewaysDir * logicalTireWidth * 0.5f;
                    var point1 = point0 - logicalTireVec;
                    var point2 = point0 + logicalTireVec;

                    var point1Vel = state.wheelCol.GetTangentVelocity(point1, state.hit.normal, state.hit.collider.attachedRigidbody);
                    var point2Vel = state.wheelCol.GetTangentVelocity(point2, state.hit.normal, state.hit.collider.attachedRigidbody);

                    // Forward contact speed minus wheel surface speed (angular velocity times
                    // radius) gives the longitudinal slip at that edge.
                    var antiTorque1 = Vector3.Dot(state.hit.forwardDir, point1Vel) - state.angularVelocity * state.wheelCol.radius;
                    var antiTorque2 = Vector3.Dot(state.hit.forwardDir, point2Vel) - state.angularVelocity * state.wheelCol.radius;

                    // Ground without a material counts as full grip 1.
                    gripRatio = state.groundMaterial != null ? state.groundMaterial.grip : 1f;

                    weightRatio = state.normalizedLoad;
                    // Example: normalizedLoad 0.5, weightIntensity 1.5 and an edge slip difference
                    // of 0.2 give 0.15.
                    selfAlignmentTorque =
                         state.normalizedLoad
                        * weightIntensity
                        * (antiTorque2 - antiTorque1);
                }
                else
                {
                    Reset();
                }
            }
            void Reset()
            {
                selfAlignmentTorque = 0f;
                weightRatio = 0f;
                gripRatio = 0f;
            }
        }

    }
}
