/*
 * Lets the driver queue a target gear that is committed to the input bus only once the clutch is
 * pressed past clucthAcceptInput. If it is not committed, the queued gear is dropped after timeOut
 * seconds. PreselectGear builds the target from the current gear, the requested delta and any
 * already-queued offset. It clamps the result to within maximumDifference of the current gear and
 * to 1..forwardGearCount. Separate rules allow reverse from first gear or neutral, and first gear
 * from reverse. PreselectNeutral queues gear 0 when the vehicle is stopped and a brake is held.
 * Update must be called every frame after SetVehiclePhysics.
 */
namespace VehicleDynamics
{
    using System;
    using UnityEngine;
    using VehiclePhysics;

    [Serializable]
    public class GearPreselector : IGearPreselector, IVehiclePhysicsReliant
    {
        /// <summary>
        /// A fraction of full clutch travel on the 0–1 scale produced by GetClutch.
        /// </summary>
        [Range(0.5f, 0.95f)] public float clucthAcceptInput = 0.9f;
        [Range(0, 120)] public float timeOut = 10f;
        /// <summary>
        /// The largest allowed distance, in gears, between the queued gear and the current gear.
        /// </summary>
        [Range(1, 6)] public int maximumDifference = 4;
        public bool isBlocked = false;
        public bool isPreselectedGearEnabled = false;

        private int preselectedGear;
        private bool hasPreselectedGear;
        private VPVehicleController vehicle;
        private int forwardGearCount;

        private float elapsedTime = 0f;

        private int currentGear;
        private int deltaGear;

        /// <summary>
        /// Deltas of ±1 and ±2 are the only magnitudes that trigger the reverse and
        /// first-from-reverse rules.
        /// </summary>
        private readonly int midGearDelta = 1;
        private readonly int fullGearDelta = 2;

        #region interface methods
        public int PreselectedGear { get { return preselectedGear; } }
        public bool HasPreselectedGear { get { return hasPreselectedGear; } }

        public void SetBlocked(bool b)
        {
            isBlocked = b;
        }

        public void SetPreselectedGearEnabled(bool isEnabled)
        {
            isPreselectedGearEnabled = isEnabled;
        }
        #endregion

        #region private methods
        public void Update()
        {
            if (!IsReady()) return;
            
            if (hasPreselectedGear)
            {
                // While blocked, an accepted clutch does not commit the gear. The timer keeps
                // running instead, so the preselection can expire.
                if (HasAcceptedPreselectedGear() && !isBlocked)
                {
                    SetGear();
                }
                else
                {
                    UpdateTime();
                }
            }
        }

        private bool HasAcceptedPreselectedGear()
        {
            return GetClutch() >= clucthAcceptInput;
        }

        private void SetGear()
        {
            // Written straight into the bus, then cleared so the gear is committed only once.
            vehicle.data.bus[Channel.Input][InputData.ManualGear] = preselectedGear;
            ResetPreseletedGear();
        }

        private void UpdateTime()
        {
            // Time.deltaTime accumulates per frame. With timeOut 0 the preselection is dropped on
            // the first Update that does not commit it.
            elapsedTime += Time.deltaTime;
            if (elapsedTime >= timeOut)
            {
                ResetPreseletedGear();
            }
        }

       
        public void ResetPreseletedGear()
        {
            // 0 is also the neutral value, so hasPreselectedGear is what tells "neutral queued"
            // apart from "nothing queued".
            preselectedGear = 0;
            hasPreselectedGear = false;
            elapsedTime = 0f;
        }

        public void PreselectNeutral()
        {
            if (CanPreselectNeutral())
            {
                currentGear = GetGear();
                deltaGear = 0;
                preselectedGear = 0;
                elapsedTime = 0f;
                hasPreselectedGear = true;
            }
        }

        public void PreselectGear(int delta)
        {
            if (IsGearboxShifting()) return;

            currentGear = GetGear();

            // From neutral, a gear can be preselected only while preselection is enabled.
            if (currentGear == 0 && !isPreselectedGearEnabled) return;

            deltaGear = delta;
            CalculateNewPreselectedGear();
            // The timeout restarts on every accepted call, even if the target did not change.
            elapsedTime = 0f;
        }

        private void CalculateNewPreselectedGear()
        {
            if (CanPreselectReverseGear())
            {
                preselectedGear = -1;
                hasPreselectedGear = true;
            }
            else if (CanPreselectFirstGearFromReverse())
            {
                preselectedGear = 1;
                hasPreselectedGear = true;
            }
            else
            {
                if (currentGear < 0 && !isPreselectedGearEnabled) return;
                // The pending offset lets repeated presses accumulate. Example: current gear 3,
                // queued 4, delta +2, forwardGearCount 5. The desired gear is 3+2+1=6, the maximum
                // is min(5, 3+4)=5, so gear 5 is queued.
                int pendingDelta = hasPreselectedGear ? preselectedGear - currentGear : 0;
                int desiredGear = currentGear + deltaGear + pendingDelta;

                // A desired gear of 0 or less leaves any existing preselection unchanged. Reverse
                // is only reached through the special case above.
                if (desiredGear <= 0) return;

                int minimum = Mathf.Max(1, currentGear - maximumDifference);
                int maximum = Mathf.Min(forwardGearCount, currentGear + maximumDifference);
                preselectedGear = Mathf.Clamp(desiredGear, minimum, maximum);

                // Landing on the current gear cancels the preselection instead of queuing a no-op.
                if (preselectedGear != currentGear)
                {
                    hasPreselectedGear = true;
                }
                else
                {
                    ResetPreseletedGear();
                }
            }
        }

        private bool CanPreselectReverseGear()
        {
            bool isReverseDelta = deltaGear == -fullGearDelta || deltaGear == -midGearDelta;

            // From neutral, reverse also needs the vehicle stopped with a brake held. From first
            // gear, the delta alone is enough.
            bool isReverseGearWhileNeutral = currentGear == 0 && isReverseDelta && IsAnyBrake() && IsStopped();
            bool isReverseGearWhileFirst = currentGear == 1 && isReverseDelta;
            return (isReverseGearWhileFirst || isReverseGearWhileNeutral) && isPreselectedGearEnabled;
        }

        private bool CanPreselectFirstGearFromReverse()
        {
            bool isPositiveDelta = deltaGear == fullGearDelta || deltaGear == midGearDelta;
            return currentGear < 0 && isPositiveDelta && isPreselectedGearEnabled;
        }

        private bool CanPreselectNeutral()
        {
            return IsStopped() && IsAnyBrake();
        }

        public int GetGear()
        {
            return vehicle.data.bus[Channel.Vehicle][VehicleData.GearboxGear];
        }

        public bool IsGearboxShifting()
        {
            return vehicle.data.bus[Channel.Vehicle][VehicleData.GearboxShifting] == 1;
        }

        private float GetClutch()
        {
            // The bus value is divided by 10000, so 9000 compares as 0.9 against
            // clucthAcceptInput.
            return vehicle.data.bus[Channel.Input][InputData.Clutch] / 10000f;
        }

        private bool IsAnyBrake()
        {
            // 1000 is the same as 0.1 on the 10000 scale used for the clutch.
            bool isBrake = vehicle.data.bus[Channel.Input][InputData.Brake] > 1000;
            bool isHandbrake = vehicle.data.bus[Channel.Input][InputData.Handbrake] > 1000;
            return isBrake | isHandbrake;
        }

        private bool IsStopped()
        {
            return vehicle.data.bus[Channel.Vehicle][VehicleData.Speed] < 1;
        }

        private bool IsReady()
        {
            return vehicle != null;
        }
        #endregion

        #region interface methods
        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            // The cast throws if the vehicle is not a VPVehicleController. The forward gear count
            // is read once and used as the upper clamp.
            vehicle = (VPVehicleController)vehiclebase;
            forwardGearCount = vehicle.gearbox.forwardGearRatios.Length;
        }
        #endregion
    }
}
