/*
 * Forwards left and right track commands to a hydraulic tracked-vehicle controller, gating them on
 * engine state and on a set of blockers, and scaling them by a combined speed rate. SetVehicle
 * must run first: it creates the blocker list and rate table and binds the engine and controller
 * that every other method uses. Blockers and rate modifiers are keyed by caller-supplied objects,
 * so independent systems can block the tracks or slow them without overwriting each other.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class HydraulicTracks : IVehicleReliant, ITracks
    {
        public float LeftTrack { get; private set; }
        public float RightTrack { get; private set; }
        public bool IsBlocked { get; private set; }

        private float _speedRate = 1f;
        private VPHydraulicTrackedVehicleController trackVehicleController;
        private IEngine engine;

        private List<object> blockersList;
        private Dictionary<object, float> rateModifiersDict;

        public void SetLeftTrackInput(float input)
        {
            // Scaling happens before gating, so the stored LeftTrack is the value actually sent to
            // the controller, e.g. input 1 with rate 0.4 stores 0.4.
            input *= _speedRate;
            LeftTrack = IsOn() && !IsBlocked ? input : 0f;
            trackVehicleController.leftTrackInput = LeftTrack;
        }

        public void SetRightTrackInput(float input)
        {
            input *= _speedRate;
            RightTrack = IsOn() && !IsBlocked ? input : 0f;
            trackVehicleController.rightTrackInput = RightTrack;
        }

        /// <summary>
        /// Judges motion from the last commanded inputs rather than from measured track speed;
        /// either side above 0.5 in magnitude counts as moving.
        /// </summary>
        public bool AreTracksMoving()
        {
            if (Math.Abs(LeftTrack) > 0.5f || Math.Abs(RightTrack) > 0.5f) return true;
            return false;
        }

        public void SetVehicle(Vehicle vehicle)
        {
            blockersList = new List<object>();
            rateModifiersDict = new Dictionary<object, float>();
            Assert.IsTrue(vehicle.VehicleBase is VPHydraulicTrackedVehicleController);
            trackVehicleController = (VPHydraulicTrackedVehicleController)vehicle.VehicleBase;
            engine = vehicle.GetInteriorComponent<IEngine>();
        }

        private bool IsOn()
        {
            return engine.IsWorking();
        }

        /// <summary>
        /// IsBlocked only takes effect on the next SetLeftTrackInput or SetRightTrackInput call;
        /// inputs already sent to the controller are not cleared here.
        /// </summary>
        public void SetBlocked(object blocker, bool isBlocked)
        {
            if (isBlocked)
            {
                if (!blockersList.Contains(blocker)) blockersList.Add(blocker);
            }
            else
            {
                if (blockersList.Contains(blocker)) blockersList.Remove(blocker);
            }

            if (IsBlocked != blockersList.Count > 0)
            {
                IsBlocked = blockersList.Count > 0;
            }
        }

        /// <summary>
        /// The rate is the product of every registered modifier, e.g. 0.5 from one identity and 0.8
        /// from another gives 0.4; setting an identity to 1 removes its effect without removing its
        /// entry.
        /// </summary>
        public void SetSpeedRate(object identity, float rate)
        {
            if (!rateModifiersDict.ContainsKey(identity))
                rateModifiersDict.Add(identity, rate);
            else
                rateModifiersDict[identity] = rate;

            _speedRate = 1f;

            foreach (var modifier in rateModifiersDict.Values)
                _speedRate *= modifier;
        }
    }
}
