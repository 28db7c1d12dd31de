/*
 * Drives a vehicle with both a wheel-loader front arm and an excavator back arm, only one of them
 * usable at a time. The static factory builds it only when both components exist. The constructor
 * sorts the two cargo anchors by position and starts with the back arm disabled. SetSeatPosition
 * swaps which arm is enabled, reconfigures the cargo manager for that arm's anchor, empties it and
 * sets the force-feedback platform's pitch inversion.
 */
using System;
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using UnityEngine.Assertions;

namespace VehicleDynamics {
    public class BackhoeLoader : IBackhoeLoader {

        // Up and Down are the seat input's names: the button held turns the seat up to the back
        // arm, released it is down at the front, where the loader starts.
        public enum SeatPositionType { front, back, Up = back, Down = front }

        /// <summary>
        /// Defaults to front, the enum's zero value, which matches the back arm being disabled at
        /// construction; a first SetSeatPosition(front) therefore returns without touching the arms
        /// or the cargo.
        /// </summary>
        private SeatPositionType seatPosition;

        private IWheelLoader frontArm;
        private IExcavator backArm;

        private CargoAnchorSwitcher frontCargoAnchor;
        private CargoAnchorSwitcher backCargoAnchor;
        private CargoManager cargoManager;

        private Vehicle vehicle;

        private BaseForcefeedbackHardwareConnection _platform;

        public static BackhoeLoader CreateIfBackhoeLoader(Vehicle v) {
            IWheelLoader frontArm = v.GetInteriorComponent<IWheelLoader>();
            IExcavator backArm = v.GetInteriorComponent<IExcavator>();
            if (frontArm != null && backArm != null) {
                return new BackhoeLoader(v, frontArm, backArm);
            }

            // Returns null when either arm component is missing.
            return null;
        }

        private BackhoeLoader(Vehicle v, IWheelLoader frontArm, IExcavator backArm) {
            vehicle = v;
            this.frontArm = frontArm;
            this.backArm = backArm;
            cargoManager = v.GetComponentInChildren<CargoManager>();
            // Must run after vehicle is assigned, because the sort comparator reads
            // vehicle.transform.
            FindCargoAndAnchors(v);
            
            backArm.Enabled = false;

            _platform = v.GetComponentInChildren<BaseForcefeedbackHardwareConnection>();
        }

        
        private void FindCargoAndAnchors(Vehicle v) {
            cargoManager = v.GetComponentInChildren<CargoManager>();
            CargoAnchorSwitcher[] cargoAnchors = v.GetComponentsInChildren<CargoAnchorSwitcher>();
            // Exactly two anchors are expected; the indexing below assumes both exist.
            Assert.IsTrue(cargoAnchors.Length == 2);
            Array.Sort(cargoAnchors, SortCargoAnchorSwitcher);
            // Set front cargo anchor first and back one second
            frontCargoAnchor = cargoAnchors[0];
            backCargoAnchor = cargoAnchors[1];
        }

        private int SortCargoAnchorSwitcher(CargoAnchorSwitcher a, CargoAnchorSwitcher b) {
            // Compares z in the vehicle's local space and puts the larger first, so the more
            // forward anchor lands at index 0; e.g. z 2.5 and -3.0 give front 2.5 and back -3.0.
            float aDist = vehicle.transform.InverseTransformPoint(a.transform.position).z;
            float bDist = vehicle.transform.InverseTransformPoint(b.transform.position).z;
            if (aDist > bDist)
                return -1;
            else
                return 1;
        }

        public SeatPositionType SeatPosition {
            get { return seatPosition; }
        }

        public void SetSeatPosition(SeatPositionType position) {

            // Only a real change reconfigures anything, so cargo is not emptied on a repeated
            // call.
            if (seatPosition == position)
                return;

            switch (position) {

                case SeatPositionType.front:



                    frontArm.ArmEnabled = true;
                    backArm.Enabled = false;
                    cargoManager.Reconfigure(frontCargoAnchor.settings);
                    // Any cargo held for the other arm is dropped at once on each seat change.
                    cargoManager.EmptySuddenly();
                    _platform.InvertPitch = false;

                    break;

                case SeatPositionType.back:



                    frontArm.ArmEnabled = false;
                    backArm.Enabled = true;
                    cargoManager.Reconfigure(backCargoAnchor.settings);
                    cargoManager.EmptySuddenly();

                    // The back seat inverts the platform's pitch; the front seat clears it again.
                    _platform.InvertPitch = true;
                    break;
            }

            seatPosition = position;
        }

        private void SetFrontCargoAnchor() {
            SwitchCargoAnchor(frontCargoAnchor, backCargoAnchor);
        }

        private void SetBackCargoAnchor() {
            SwitchCargoAnchor(backCargoAnchor, frontCargoAnchor);
        }

        private void SwitchCargoAnchor(CargoAnchorSwitcher newAnchor, CargoAnchorSwitcher anchorToBeReleased) {
            // The old anchor is released before the new one takes the cargo manager.
            anchorToBeReleased.Release(cargoManager);
            newAnchor.Anchor(cargoManager);
        }
    }
}
