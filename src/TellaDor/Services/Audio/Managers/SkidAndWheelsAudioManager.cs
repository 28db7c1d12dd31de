/*
 * Drives the road wind and skid sounds for the main vehicle from wheel physics, plus a lean
 * parameter for motorcycles. InitManager caches the wheels, the VPAudio settings and the lean
 * controller, then starts the On_Surface_Wind loop. Each frame UpdateManager sets Velocidad and
 * Tilt and updates a smoothed skid intensity. It resets the surface switches when the first
 * wheel's material changes, and fires Skid_On and Skid_Off when the intensity crosses 0.35.
 * FinalizeManager stops the three tracked events.
 */
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Components;
using VehicleDynamics.Sensor;
using VehiclePhysics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class SkidAndWheelsAudioManager : BaseAudioManager
    {
        [Inject]
        private VehicleDynamics.IVehicleService vehicleService;

        private PlayingAudioId skidEvent;
        private PlayingAudioId roadEvent;
        private PlayingAudioId offEvent;

        public PhysicMaterial _asphaltMaterial;
        public PhysicMaterial _grassMaterial;
        public PhysicMaterial _sandMaterial;
        public PhysicMaterial _gravelMaterial;

        private PhysicMaterial _lastMaterial;

        private float totalSkidIntensity = 0;
        private bool wasSkidding = false;
        /// <summary>
        /// The smoothed intensity must reach 0.35 to count as skidding.
        /// </summary>
        private const float SkidThreshold = 0.35f;

        private IWheels vehicleWheels;
        private ISensorController sensorController;
        private VPAudio vpAudio;
        private IVehicle vehicle;

        /// <summary>
        /// Null when the vehicle has no lean component, in which case Tilt is never set.
        /// </summary>
        private IMotorcycleLean leanController;

        protected override void InitManager()
        {
            vehicleWheels = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IWheels>();
            vpAudio = vehicleService.MainVehicle.GetComponentInVehicle<VPAudio>();
            sensorController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISensorController>();
            totalSkidIntensity = 0;
            roadEvent = PlayEvent(AudioConstants.Event.On_Surface_Wind, vehicleService.MainVehicle.Model3D);
            vehicle = vehicleService.MainVehicle.Dynamics;

            leanController = vehicle.GetInteriorComponent<IMotorcycleLean>();
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref roadEvent);
            StopEvent(ref skidEvent);
            StopEvent(ref offEvent);
        }

        protected override void UpdateManager()
        {
            // Velocidad uses the absolute speed in km/h, so reversing gives the same value as
            // driving forward.
            SetValue(AudioConstants.Parameters.Velocidad, Mathf.Abs(vehicle.VehicleRigidbody.SpeedInKilometersPerHour()));
            // The absolute value makes left and right lean give the same Tilt.
            if (ObjectUtil.IsNotNull(leanController)) SetValue(AudioConstants.Parameters.Tilt, Mathf.Abs(leanController.LeanInput));
            CalculateSkidIntensity();
            CalculateFloor();
            if (StartedToSkid())
            {
                wasSkidding = true;
                // Skid_On plays on every surface here, not only on asphalt.
                if (ObjectUtil.IsNull(skidEvent)) skidEvent = PlayEvent(AudioConstants.Event.Skid_On, vehicleService.MainVehicle.Model3D);
            }
            if (FinishedSkidding())
            {
                wasSkidding = false;
                // Skid_Off plays at each skid end, and its handle is replaced every time.
                offEvent = PlayEvent(AudioConstants.Event.Skid_Off, vehicleService.MainVehicle.Model3D);
                if (ObjectUtil.IsNotNull(skidEvent))
                {
                    StopEvent(skidEvent);
                    skidEvent = null;
                }
            }
        }


        private bool StartedToSkid()
        {
            return !wasSkidding && IsSkidding();
        }
        private bool FinishedSkidding()
        {
            return wasSkidding && !IsSkidding();
        }

        private bool IsSkidding()
        {
            return totalSkidIntensity >= SkidThreshold;
        }

        /// <summary>
        /// Sums each grounded wheel's slip times load, mapped between skidMinSlip and skidMaxSlip
        /// and clamped to 0..1, so each wheel adds at most 1. The sum is scaled by skidIntensity
        /// and eased toward at skidRatioChangeRate times the frame time. Example: three wheels at
        /// the midpoint with skidIntensity 1 give a target of 1.5.
        /// </summary>
        private void CalculateSkidIntensity()
        {
            var newSkidIntensity = 0f;
            foreach (var state in vehicleWheels.WheelStates())
            {
                if (!state.grounded)
                {
                    continue;
                }

                newSkidIntensity = newSkidIntensity + Mathf.InverseLerp(vpAudio.wheels.skidMinSlip, vpAudio.wheels.skidMaxSlip,
                    state.combinedTireSlip * state.normalizedload);
            }

            totalSkidIntensity = Mathf.Lerp(totalSkidIntensity, newSkidIntensity * vpAudio.wheels.skidIntensity,
                vpAudio.wheels.skidRatioChangeRate * Time.deltaTime);
        }

        private void CalculateFloor()
        {
            // The cast throws InvalidCastException if the first wheel state is not a
            // VehicleDynamicWheelState.
            var wheelState = (VehicleDynamicWheelState)vehicleWheels.WheelStates()[0];
            if (!wheelState.grounded || _lastMaterial == wheelState.groundMaterial.physicMaterial) return;
            // On a surface change, the wind loop is stopped here and started again below, after
            // the new switches are set.
            if (ObjectUtil.IsNotNull(roadEvent))
            {
                StopEvent(roadEvent);
                roadEvent = null;
            }
            if (wheelState.groundMaterial.physicMaterial == _asphaltMaterial)
            {
                SetSwitch(AudioConstants.Switch.Skid_Skid_Asfalto, vehicleService.MainVehicle.Model3D);
                SetSwitch(AudioConstants.Switch.Rodadura_Rodadura_Asfalto, vehicleService.MainVehicle.Model3D);
            }
            else if (wheelState.groundMaterial.physicMaterial == _grassMaterial)
            {
                SetSwitch(AudioConstants.Switch.Skid_Skid_Hierba, vehicleService.MainVehicle.Model3D);
                SetSwitch(AudioConstants.Switch.Rodadura_Rodadura_Hierba, vehicleService.MainVehicle.Model3D);
            }
            else if (wheelState.groundMaterial.physicMaterial == _sandMaterial ||
                     wheelState.groundMaterial.physicMaterial == _gravelMaterial)
            {
                SetSwitch(AudioConstants.Switch.Skid_Skid_Tierra, vehicleService.MainVehicle.Model3D);
                SetSwitch(AudioConstants.Switch.Rodadura_Rodadura_Tierra, vehicleService.MainVehicle.Model3D);
            }
            // A material that matches none of the four keeps the previous switches, but still
            // restarts the loop and is recorded below.
            if (ObjectUtil.IsNull(roadEvent)) roadEvent = PlayEvent(AudioConstants.Event.On_Surface_Wind, vehicleService.MainVehicle.Model3D);

            _lastMaterial = wheelState.groundMaterial.physicMaterial;
        }
    }
}
