/*
 * Inputs arrive through the setters, are clamped, kept in the public properties and written to the
 * vehicle data. SetVehiclePhysics must run before any setter, since each one writes through
 * vehicleBase.
 */
using System.Collections.Generic;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle's service brake, handbrake and retarder: inputs go to the brake, handbrake and
    /// retarder slots of the vehicle data (×10000); while anything blocks the brakes they are
    /// held fully applied.
    /// </summary>
    public class VehicleBrakes : MonoBehaviour, IVehicleBrakes, IVehiclePhysicsReliant
    {
        /// <summary>
        /// Top retarder level; with the default 0, every requested level clamps to 0.
        /// </summary>
        public int retarderLevels = 0;

        private const int RetarderSlot = 8;
        private VehicleBase vehicleBase;
        /// <summary>
        /// A set, so blocking twice with the same object needs only one Unblock. The brakes stay
        /// blocked until every blocker is removed or ForceUnblock clears them all.
        /// </summary>
        private readonly HashSet<object> blockers = new HashSet<object>();
        private int retarderLevel;

        public float NormalizedBrakeTorque { get; set; }
        public float NormalizedHandBrakeTorque { get; set; }
        public bool HandBrakeEngaged { get; set; }
        public float FrontBrake { get; set; }
        public float RearBrake { get; set; }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicleBase = vehiclebase;
        }

        public void SetBrakesInput(float input)
        {
            // Block and Unblock write nothing themselves; a change takes effect only on the next
            // SetBrakesInput call.
            NormalizedBrakeTorque = blockers.Count > 0 ? 1f : Mathf.Clamp01(input);
            // Scaled by 10000, so an input of 0.25 is stored as 2500.
            vehicleBase.data.Set(Channel.Input, InputData.Brake, Utils.Float2ODBII(NormalizedBrakeTorque, 10000f));
        }

        public void SetHandbrakeInput(float input)
        {
            // Blockers do not affect the handbrake, so it always follows its input.
            NormalizedHandBrakeTorque = Mathf.Clamp01(input);
            // Any positive input counts as engaged, even 0.01.
            HandBrakeEngaged = NormalizedHandBrakeTorque > 0f;
            vehicleBase.data.Set(Channel.Input, InputData.Handbrake, Utils.Float2ODBII(NormalizedHandBrakeTorque, 10000f));
        }

        public void SetRetarderLevel(int level)
        {
            // With retarderLevels 3, a request for 5 becomes 3. Stepping up at the top or down at
            // 0 therefore rewrites the same level.
            retarderLevel = Mathf.Clamp(level, 0, retarderLevels);
            // Written as the bare level, not scaled by 10000 like the brake values.
            vehicleBase.data.Set(Channel.Input, RetarderSlot, retarderLevel);
        }

        public void SetNextRetarderLevel() => SetRetarderLevel(retarderLevel + 1);

        public void SetPreviousRetarderLevel() => SetRetarderLevel(retarderLevel - 1);

        public int RetarderLevel() => retarderLevel;

        public void Block(object blocker) => blockers.Add(blocker);

        public void Unblock(object blocker) => blockers.Remove(blocker);

        public void ForceUnblock() => blockers.Clear();
    }
}
