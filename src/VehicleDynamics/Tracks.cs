/*
 * Sends left and right track commands to a tracked-vehicle controller, scaled by the product of
 * all registered speed-rate modifiers and forced to zero while the engine is off or any blocker is
 * registered. SetVehicle must run before anything else, since it creates the blocker and modifier
 * collections and binds the controller and engine the setters use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class Tracks : IVehicleReliant, ITracks
    {
        public float LeftTrack { get; private set; }
        public float RightTrack { get; private set; }
        public bool IsBlocked { get; private set; }

        private float _speedRate = 1f;
        private VPTrackedVehicleController trackVehicleController;
        private IEngine engine;

        private List<object> blockersList;
        private Dictionary<object, float> rateModifiersDict;

        public void SetLeftTrackInput(float input)
        {
            // The rate is applied before gating, and the stored value is exactly what the
            // controller receives.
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
        /// Threshold on commanded input, not on measured motion: magnitudes above 0.5 on either
        /// side count as moving.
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
            Assert.IsTrue(vehicle.VehicleBase is VPTrackedVehicleController);
            trackVehicleController = (VPTrackedVehicleController)vehicle.VehicleBase;
            engine = vehicle.GetInteriorComponent<IEngine>();
        }

        private bool IsOn()
        {
            return engine.IsWorking();
        }

        /// <summary>
        /// A blocker object is registered once however many times it blocks; IsBlocked changes the
        /// output only on the next track input call.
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
        /// e.g. modifiers 0.5 and 0.8 give a rate of 0.4; re-setting an identity replaces its
        /// factor rather than multiplying it again.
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
