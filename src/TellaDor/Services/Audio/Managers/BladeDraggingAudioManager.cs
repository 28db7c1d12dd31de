/*
 * Plays a snowplough start or stop sound whenever the combined condition "at least one blade is
 * dragging and the vehicle is moving" changes. InitManager registers OnVehicleReady, which
 * collects every BladeDraggingTrigger in the vehicle and connects their onDragging events to one
 * shared counter. UpdateManager compares that counter with a speed state every frame and plays a
 * sound only when the combined state changes. FinalizeManager disconnects the triggers and resets
 * all state.
 */
using UnityEngine;
using Zenject;
using VehicleDynamics;

namespace TellaDor.Services.Audio.Managers
{
    public class BladeDraggingAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService vehicleService;

        private BladeDraggingTrigger[] bladeDraggingTriggers = new BladeDraggingTrigger[0];

        /// <summary>
        /// Number of triggers that currently report dragging. OnBladeDraggingActivated raises and
        /// lowers it and never lets it go below zero.
        /// </summary>
        private int bladesDragging = 0;
        private IVehicleRigidbody vehicle;

        private bool draggingAndWalking = false;

        /// <summary>
        /// Together with startingThresholdSpeed this forms a hysteresis pair in km/h. Moving starts
        /// above 1.0 and ends only at or below 0.1, so a speed near one threshold does not keep
        /// toggling the sound.
        /// </summary>
        private float startingThresholdSpeed = 1.0f;
        private float stoppingThresholdSpeed = 0.1f;

        private bool isWalking = false;
        private PlayingAudioId playingAudioIdOn = null;
        private PlayingAudioId playingAudioIdOff = null;

        protected override void InitManager()
        {
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            bladeDraggingTriggers = vehicleService.MainVehicle.GetComponentsInVehicle<BladeDraggingTrigger>();
            vehicle = vehicleService.MainVehicle.Dynamics.VehicleRigidbody;

            foreach (var trigger in bladeDraggingTriggers)
            {
                trigger.onDragging += OnBladeDraggingActivated;
                // Triggers that were already dragging when the vehicle became ready are counted
                // here, because their event fired before this subscription existed.
                if (trigger.IsDragging())
                {
                    OnBladeDraggingActivated(true);
                }
            }
        }

        protected override void UpdateManager()
        {
            float vehicleSpeed = 0;

            if (vehicle != null)
            {
                // The absolute value is used so that driving in reverse also counts as moving.
                vehicleSpeed = Mathf.Abs(vehicle.SpeedInKilometersPerHour());
            }

            // Example at 0.5 km/h: a stopped vehicle stays stopped because 0.5 is not above 1.0,
            // and a moving vehicle stays moving because 0.5 is above 0.1.
            isWalking = !isWalking && vehicleSpeed > startingThresholdSpeed ? true : 
                isWalking && vehicleSpeed > stoppingThresholdSpeed ? true : false;

            var dragAndWalk = bladesDragging > 0 && isWalking;

            // A sound plays only when the combined state changes: Snowplough_On when it becomes
            // true and Snowplough_Off when it becomes false.
            if (draggingAndWalking == dragAndWalk)
                return;

            draggingAndWalking = dragAndWalk;
            if (draggingAndWalking)
                playingAudioIdOn = PlayEvent(AudioConstants.Event.Snowplough_On, vehicleService.MainVehicle.Model3D);
            else
                playingAudioIdOff = PlayEvent(AudioConstants.Event.Snowplough_Off, vehicleService.MainVehicle.Model3D);
        }

        public void OnBladeDraggingActivated(bool activate)
        {

            if (activate)
            {
                bladesDragging++;
            }
            else
            {
                bladesDragging--;
                // The clamp stops an extra deactivation from making the count negative; a negative
                // count would delay the next activation.
                if (bladesDragging < 0) bladesDragging = 0;
            }
        }

        protected override void FinalizeManager()
        {
            foreach (var trigger in bladeDraggingTriggers)
            {
                trigger.onDragging -= OnBladeDraggingActivated;
            }

            bladeDraggingTriggers = new BladeDraggingTrigger[0];

            StopEvent(ref playingAudioIdOn, true);
            StopEvent(ref playingAudioIdOff, true);

            bladesDragging = 0;
            draggingAndWalking = false;
            isWalking = false;
        }
    }
}
