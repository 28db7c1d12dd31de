/*
 * Fires an infraction when the vehicle leaves a stop trigger without having stood still inside it
 * for a full second. Perception events drive it. Entering the trigger from the right angle starts
 * a coroutine that counts time while speed stays below 1 m/s and sets hasStop once a second is
 * reached. Leaving the trigger fires the infraction if hasStop is still false and then clears it.
 * A completed respawn also clears hasStop.
 */
using System.Collections;
using System.Collections.Generic;
using Perception;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    public class StopTriggerInfraction : InfractionMonobehaviour
    {
        private IVehicleService vehicleService;

        private IVehiclePerceptionController _vehiclePerception;

        private IVehicleRigidbody vehicleRB;

        private bool isInTrigger;

        private bool hasStop;


        [Inject]
        private void Inject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            // Reads MainVehicle at injection time, so the main vehicle must already exist when
            // this component is injected.
            vehicleRB = vehicleService.MainVehicle.Dynamics.VehicleRigidbody;
        }

        public override void Init()
        {
            _vehiclePerception = vehicleService.MainVehicle.PerceptionController;
            _vehiclePerception.OnStopTriggerEnterFromRightAngle += OnStopTriggerEnter;
            _vehiclePerception.OnStopTriggerExit += OnStopTriggerExit;
            vehicleService.OnCompletedSpawn += OnRespawn;
            _initialized = true;
        }

        private void OnStopTriggerEnter()
        {
            isInTrigger = true;
            // A new coroutine starts on every qualifying enter; it is started by name.
            StartCoroutine(nameof(StopTime));
        }

        private IEnumerator StopTime()
        {
            float time = 0f;
            // The loop ends when the exit handler clears isInTrigger or once a stop has been
            // recorded.
            while (isInTrigger)
            { 
                // Any frame at 1 m/s or more resets the count, so the second must be continuous;
                // e.g. 0.6 s stopped, a brief roll, then another 0.6 s never reaches 1.
                if (vehicleRB.SpeedInMeterPerSecond() < 1f && !hasStop)
                {
                    time += Time.deltaTime;
                    if (time >= 1f)
                    {
                        hasStop = true;
                        break;
                    }
                }
                else
                    time = 0f;
                
                yield return null;
            }
        }

        private void OnStopTriggerExit()
        {
            isInTrigger = false;
            // Fires whenever hasStop is false, including an exit that had no matching right-angle
            // enter.
            if(!hasStop) FireInfractionEvent();
            hasStop = false;
        }

        private void OnRespawn()
        {
            hasStop = false;
        }

        public override void Dispose()
        {
            if (_initialized)
            {
                _vehiclePerception.OnStopTriggerEnterFromRightAngle -= OnStopTriggerEnter;
                _vehiclePerception.OnStopTriggerExit -= OnStopTriggerExit;
                vehicleService.OnCompletedSpawn -= OnRespawn;
            }

            base.Dispose();
        }

        /// <summary>
        /// Always false; this infraction signals only through the event raised on exit.
        /// </summary>
        public override bool IsInfringing()
        {
            return false;
        }
    }
}
