// Stand-in for the vehicle physics package's StabilizersControl: the left and right stabilizer legs: each input lowers or raises its leg.
using System;
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    /// <summary>
    /// The left and right stabilizer legs: each input lowers (positive) or raises (negative) its
    /// leg, position 0 (stowed) to 1 (down).
    /// </summary>
    public class StabilizersControl : VehicleBehaviour
    {
        [Serializable]
        public class Stabilizer
        {
            public Transform joint;
        }

        public Stabilizer leftStabilizer = new Stabilizer();
        public Stabilizer rightStabilizer = new Stabilizer();
        [Range(-1, 1)] public float leftInput;
        [Range(-1, 1)] public float rightInput;
        public float rate = 0.3f;
        public float leftPosition;
        public float rightPosition;

        public override void FixedUpdateVehicle()
        {
            leftPosition = Mathf.Clamp01(leftPosition + leftInput * rate * Time.fixedDeltaTime);
            rightPosition = Mathf.Clamp01(rightPosition + rightInput * rate * Time.fixedDeltaTime);
        }
    }
}
