/*
 * Engine implementation for a tracked vehicle with no torque, power or load. It starts when the
 * ignition has held Ignite long enough for the edge detector to pulse and the fuel ratio is
 * positive. It stops when the ignition goes Off, when the fuel ratio becomes zero, or on
 * Reposition. RPM eases toward a value set by the larger track input. SetVehicle must run before
 * Update or Rpm, because both use the controllers it sets.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;
using Zenject;

namespace VehicleDynamics
{
    public class FakeEngine : IEngine
    {
        private IIgnitionController ignitionController;
        private FilteredSignalEdge ignitionSignalEdge;
        private VPTrackedVehicleController tvController;
        private bool isEngineWorking;
        private float fuelRatio;
        private float throttle = 0;


        public float GetEngineFuelRate()
        {
            // Constant rate regardless of state or throttle.
            return 1;
        }

        public bool CanStall { 
            // Writes are ignored, so this engine can never stall.
            get => false;
            set { }
        }

        public FakeEngine(float timeToIgnite)
        {
            // The first argument is the ignition hold time, 1.5 by default through the
            // parameterless constructor.
            ignitionSignalEdge = new FilteredSignalEdge(timeToIgnite, 0.1f);
            fuelRatio = 1;
        }

        public FakeEngine()
            : this(1.5f)
        { }

        public void Update()
        {
            ignitionSignalEdge.Update(ignitionController.Status == IgnitionState.Ignite);

            // An ignition pulse with a zero fuel ratio does not start the engine; states other
            // than Ignite and Off leave it as it is.
            if (ignitionSignalEdge.HighPulse && fuelRatio > 0)
                isEngineWorking = true;
            else if(ignitionController.Status == IgnitionState.Off)
                isEngineWorking = false;
        }

        public void Reposition()
        {
            isEngineWorking = false;
        }

        public void BlockFuelFlow(bool isBlocked)
        { }

        public void SetFuelRatio(float ratio)
        {
            fuelRatio = ratio;
            if (Mathf.Approximately(ratio, 0f))
            {
                isEngineWorking = false;
            }
        }

        private float rpm = 0;
        public float Rpm()
        {
            // Each call moves rpm by a fraction equal to Time.deltaTime; for example, at 0.02 s it
            // goes from 1000 toward 2500 and reaches 1030.
            rpm = Mathf.Lerp(rpm, isEngineWorking 
                                  ? InterpolateRPM()
                                  : 0,
                             Time.deltaTime);
            return rpm;
        }

        private float InterpolateRPM()
        {
            throttle = Mathf.Max(
                Mathf.Abs(tvController.leftTrackInput),
                Mathf.Abs(tvController.rightTrackInput)
            );

            // Linear from MinRpm to MaxRpm; for example, throttle 0.6 gives 1500 × 0.6 + 1000 =
            // 1900.
            return ((MaxRpm - MinRpm) * throttle) + MinRpm;
        }

        public float IdleRpm { get { return 1000.0f; } }
        public float MinRpm { get { return 1000.0f; } }
        public float MaxRpm { get { return 2500.0f; } }

        public float Torque()
        {
            return 0;
        }

        public float Power()
        {
            return 0;
        }

        public bool IsStalled()
        {
            return false;
        }

        public bool IsWorking()
        {
            return isEngineWorking;
        }

        public float EngineLoad()
        {
            return 0;
        }

        public void SetVehicle(Vehicle vehicle)
        {
            // The cast requires the vehicle base to be a VPTrackedVehicleController; any other
            // type throws.
            tvController = (VPTrackedVehicleController)vehicle.VehicleBase;
            ignitionController = vehicle.GetInteriorComponent<IIgnitionController>();
        }
    }
}
