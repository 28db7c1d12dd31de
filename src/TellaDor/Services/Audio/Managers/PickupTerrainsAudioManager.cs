/*
 * Drives the pickup's surface and skid sounds from the physics wheels. These are a Velocity
 * parameter, Skid_On and Skid_Off events, surface switches, and rock and wading loops. Each frame
 * UpdateManager smooths a skid intensity over all grounded wheels, then checks the first wheel's
 * ground material and acts only when it differs from _lastMaterial. The skid events fire on
 * threshold crossings tracked by wasSkidding, so each fires once per skid. The rock and wading
 * loops need speeds above 3 km/h, and UpdateManager clears _lastMaterial for those surfaces at low
 * speed so CalculateFloor checks them again.
 */
using UnityEngine;
using VehiclePhysics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class PickupTerrainsAudioManager : BaseAudioManager
    {
        [Inject]
        private VehicleDynamics.IVehicleService vehicleService;

        private PlayingAudioId skidEvent;
        private PlayingAudioId offEvent;
        private PlayingAudioId rocksEvent;
        private PlayingAudioId wadingEvent;
        private PlayingAudioId rollEvent;

        /// <summary>
        /// These surface materials are assigned in the inspector and compared against the first
        /// wheel's ground material.
        /// </summary>
        public PhysicMaterial _asphaltMaterial;
        public PhysicMaterial _grassMaterial;
        public PhysicMaterial _sandMaterial;
        public PhysicMaterial _gravelMaterial;
        public PhysicMaterial _gravel2Material;
        public PhysicMaterial _gravelRockMaterial;
        public PhysicMaterial _middleWadingMaterial;
        public PhysicMaterial _deepWadingMaterial;
        public PhysicMaterial _mudMaterial;

        /// <summary>
        /// Material from the last frame CalculateFloor acted on. Setting it to null makes the next
        /// grounded frame check the surface again.
        /// </summary>
        private PhysicMaterial _lastMaterial;

        private float totalSkidIntensity = 0;
        private bool wasSkidding = false;
        /// <summary>
        /// The smoothed skid intensity must reach 0.15 to count as skidding.
        /// </summary>
        private const float SkidThreshold = 0.15f;

        private VehicleDynamics.IWheels vehicleWheels;
        private VPAudio vpAudio;
        private VehicleDynamics.IVehicle vehicle;

        protected override void InitManager()
        {
            vehicleWheels = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<VehicleDynamics.IWheels>();
            vpAudio = vehicleService.MainVehicle.GetComponentInVehicle<VPAudio>();
            totalSkidIntensity = 0;
            vehicle = vehicleService.MainVehicle.Dynamics;
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref skidEvent);
            StopEvent(ref offEvent);
        }

        protected override void UpdateManager()
        {
            // Speed over a 0 to 100 km/h range is scaled to 0..1 for the Velocity parameter.
            var velocity = MathUtils.Scale(vehicle.VehicleRigidbody.SpeedInKilometersPerHour(), 0, 100, 0, 1);
            SetValue(AudioConstants.Parameters.Velocity, velocity);
            CalculateSkidIntensity();
            // CalculateFloor runs before the skid checks, so the asphalt test on Skid_On sees this
            // frame's material.
            CalculateFloor();
            if (StartedToSkid())
            {
                wasSkidding = true;
                // Skid_On plays only on asphalt. On other surfaces wasSkidding still becomes true,
                // so Skid_Off plays when the skid ends.
                if (ObjectUtil.IsNull(skidEvent) && _lastMaterial == _asphaltMaterial) skidEvent = PlayEvent(AudioConstants.Event.Skid_On, vehicleService.MainVehicle.Model3D);
            }
            if (FinishedSkidding())
            {
                wasSkidding = false;
                // Skid_Off plays at every skid end, even when no Skid_On was started; its handle
                // is overwritten each time.
                offEvent = PlayEvent(AudioConstants.Event.Skid_Off, vehicleService.MainVehicle.Model3D);
                StopEvent(ref skidEvent);
            }

            // Below 3 km/h the rock and wading loops stop, since CalculateFloor only starts them
            // above that speed.
            if (vehicle.VehicleRigidbody.SpeedInKilometersPerHour() < 3f)
            {
                StopEvent(ref rocksEvent);
                StopEvent(ref wadingEvent);
            }
            // While slow on rock or wading ground the material is forgotten, so CalculateFloor
            // checks it again and starts the loop once the speed rises above 3 km/h.
            if (vehicle.VehicleRigidbody.SpeedInKilometersPerHour() <= 3f && IsLoopMaterial(_lastMaterial)) _lastMaterial = null;

        }

        /// <summary>
        /// These are the four materials that start a loop in CalculateFloor and are cleared from
        /// _lastMaterial at low speed.
        /// </summary>
        private bool IsLoopMaterial(PhysicMaterial material)
        {
            return material == _gravelRockMaterial || material == _deepWadingMaterial ||
                   material == _middleWadingMaterial || material == _mudMaterial;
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
        /// For each grounded wheel, adds where combined slip times normalized load falls between
        /// skidMinSlip and skidMaxSlip, clamped to 0..1. The sum is scaled by skidIntensity, and
        /// totalSkidIntensity is eased toward it at skidRatioChangeRate times the frame time.
        /// Example: two wheels at 0.1 each with skidIntensity 1 give a target of 0.2, which crosses
        /// 0.15 once the easing catches up.
        /// </summary>
        private void CalculateSkidIntensity()
        {
            var newSkidIntensity = 0f;
            foreach (VehicleBase.WheelState state in vehicleWheels.WheelStates())
            {
                if (!state.grounded)
                {
                    continue;
                }

                newSkidIntensity += Mathf.InverseLerp(vpAudio.wheels.skidMinSlip, vpAudio.wheels.skidMaxSlip,
                    state.combinedTireSlip * state.normalizedLoad);
            }

            totalSkidIntensity = Mathf.Lerp(totalSkidIntensity, newSkidIntensity * vpAudio.wheels.skidIntensity,
                vpAudio.wheels.skidRatioChangeRate * Time.deltaTime);
        }

        private void CalculateFloor()
        {
            // Only the first wheel decides the surface; airborne frames and unchanged material
            // return early.
            var wheelState = vehicleWheels.WheelStates()[0];
            if (!wheelState.grounded || _lastMaterial == wheelState.groundMaterial.physicMaterial) return;
            if (wheelState.groundMaterial.physicMaterial == _asphaltMaterial)
            {
                SetSwitch(AudioConstants.Switch.Skid_Surface_Skid_Wet, vehicleService.MainVehicle.Model3D);
                SetSwitch(AudioConstants.Switch.Rolling_Asphalt, vehicleService.MainVehicle.Model3D);
                StopEvent(ref rocksEvent);
                StopEvent(ref wadingEvent);
            }
            else if (wheelState.groundMaterial.physicMaterial == _grassMaterial)
            {
                SetSwitch(AudioConstants.Switch.Skid_Skid_Hierba, vehicleService.MainVehicle.Model3D);
                StopEvent(ref rocksEvent);
                StopEvent(ref wadingEvent);
            }
            else if (wheelState.groundMaterial.physicMaterial == _sandMaterial ||
                     wheelState.groundMaterial.physicMaterial == _gravelMaterial || wheelState.groundMaterial.physicMaterial == _gravel2Material)
            {
                SetSwitch(AudioConstants.Switch.Skid_Surface_Skid_Earth, vehicleService.MainVehicle.Model3D);
                SetSwitch(AudioConstants.Switch.Rolling_Earth, vehicleService.MainVehicle.Model3D);
                StopEvent(ref rocksEvent);
                StopEvent(ref wadingEvent);
            }
            else if (wheelState.groundMaterial.physicMaterial == _gravelRockMaterial && vehicle.VehicleRigidbody.SpeedInKilometersPerHour() > 3f)
            {
                if (ObjectUtil.IsNull(rocksEvent)) rocksEvent = PlayEvent(AudioConstants.Event.CarRidging_On, vehicleService.MainVehicle.Model3D);
                StopEvent(ref wadingEvent);
            }
            else if ((wheelState.groundMaterial.physicMaterial == _deepWadingMaterial ||
                      wheelState.groundMaterial.physicMaterial == _middleWadingMaterial ||
                      wheelState.groundMaterial.physicMaterial == _mudMaterial) && vehicle.VehicleRigidbody.SpeedInKilometersPerHour() > 3f)
            {
                if (ObjectUtil.IsNull(wadingEvent)) wadingEvent = PlayEvent(AudioConstants.Event.CarWading_On, vehicleService.MainVehicle.Model3D);
                StopEvent(ref rocksEvent);
            }

            _lastMaterial = wheelState.groundMaterial.physicMaterial;
        }
    }
}
