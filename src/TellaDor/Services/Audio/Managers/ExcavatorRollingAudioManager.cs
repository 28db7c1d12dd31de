/*
 * Drives the track sound of a tracked vehicle. Each frame UpdateManager sends the speed as a 0–1
 * Velocity parameter, then starts or stops the chain loop from the angular velocity of two wheels
 * on axle 0. OnVehicleReady resolves those wheel indices once the vehicle is ready. _isRolling
 * makes Chains_On post once per movement and Chains_Off once per stop, and the loop only starts
 * while the engine is working.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    /// <summary>
    /// The excavator rolling audio manager
    /// </summary>
    public class ExcavatorRollingAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;

        private PlayingAudioId _rollingEvent;
        private bool _isRolling;

        private VehicleDynamics.IEngine _engine;
        private VehicleDynamics.IWheels _wheels;

        #region Axle Data Related

        int frontAxleLeftWheelIndex;
        int frontAxleRightWheelIndex;

        #endregion

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void FinalizeManager()
        {
            _rollingEvent = null;
        }

        protected override void UpdateManager()
        {
            float speed = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour();

            // Speed magnitude is mapped from 0–3 km/h onto 0–1; for example, 1.5 km/h gives 0.5,
            // and reversing at -1.5 km/h gives the same.
            var velocity = MathUtils.Scale(Mathf.Abs(speed), 0, 3f, 0, 1);
            SetValue(AudioConstants.Parameters.Velocity, velocity);

            if (TracksAreMoving() && _engine.IsWorking())
            {
                // Already rolling, so nothing more happens this frame.
                if (_isRolling)
                    return;
                _rollingEvent = PlayEvent(AudioConstants.Event.Chains_On, _vehicleService.MainVehicle.Model3D.gameObject);
                _isRolling = true;
            }
            else if (_isRolling)
            {
                StopEvent(ref _rollingEvent, true);
                PlayEvent(AudioConstants.Event.Chains_Off, _vehicleService.MainVehicle.Model3D.gameObject);
                _isRolling = false;
            }
        }

        /// <summary>
        /// Determines whether the tracks are moving.
        /// </summary>
        private bool TracksAreMoving()
        {
            float frontLeftSpeed = _wheels.WheelStates()[frontAxleLeftWheelIndex].angularVelocity;
            float frontRightSpeed = _wheels.WheelStates()[frontAxleRightWheelIndex].angularVelocity;

            // A single wheel above 0.1 in absolute angular velocity is enough to count as moving;
            // values of 0.1 or less on both wheels count as stopped.
            return Mathf.Abs(frontLeftSpeed) > 0.1f || Mathf.Abs(frontRightSpeed) > 0.1f;
        }

        private void OnVehicleReady()
        {
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            _wheels = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IWheels>();

            // The indices are resolved once here and reused every frame by TracksAreMoving. Axle 0
            // is the axle the fields call the front axle.
            frontAxleLeftWheelIndex = _wheels.GetWheelIndex(0, WheelPosition.Default);
            frontAxleRightWheelIndex = _wheels.GetWheelIndex(0, WheelPosition.Right);
        }
    }
}
