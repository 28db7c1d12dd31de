/*
 * Switches a wheeled vehicle between a normal "rabbit" differential ratio and a "turtle" ratio
 * multiplied by a serialized modifier, notifying listeners only when the mode actually changes.
 * SetVehiclePhysics must run first; it captures the current differential ratio as the rabbit
 * baseline and resets the mode to rabbit.
 */
using System;
using UnityEngine;
using UnityEngine.Assertions;
using VehiclePhysics;

namespace VehicleDynamics
{
    [Obsolete("Use RabbitTurtleControl")]
    public class RabbitTurtleController : MonoBehaviour, IRabbitTurtleController, IVehiclePhysicsReliant
    {
        [SerializeField] private float turtleRatioModifier = 2f;

        private float rabbitDifferentRatio;
        private bool isTurtle;

        private VPVehicleController vehicleController;

        public bool IsTurtle => isTurtle;
        public bool IsRabbit => !isTurtle;

        public event Action OnModeChanged;

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicleController = (VPVehicleController)vehiclebase;
            Assert.IsTrue(vehiclebase is VPVehicleController);
            // The baseline is captured once, so any later external change to the gear ratio is
            // overwritten by the next mode switch.
            rabbitDifferentRatio = vehicleController.differential.gearRatio;
            isTurtle = false;

        }

        public void SetRabbitMode()
        {
            bool wasTurtle = isTurtle;

            isTurtle = false;

            vehicleController.differential.gearRatio = rabbitDifferentRatio;

            if (wasTurtle) OnModeChanged?.Invoke();
        }

        public void SetTurtleMode()
        {
            bool wasRabbit = IsRabbit;

            isTurtle = true;

            // Always derived from the baseline, not from the current ratio, so repeated calls do
            // not compound; e.g. baseline 4 with modifier 2 gives 8.
            vehicleController.differential.gearRatio = rabbitDifferentRatio * turtleRatioModifier;

            if (wasRabbit) OnModeChanged?.Invoke();
        }

        public void ToggleMode()
        {
            if (IsTurtle)
                SetRabbitMode();
            else
                SetTurtleMode();
        }
    }
}
