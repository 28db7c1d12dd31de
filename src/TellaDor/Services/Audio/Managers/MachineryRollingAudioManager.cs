/*
 * Plays a rolling loop for machinery whenever the speed exceeds 0.5 km/h, setting the earth
 * surface switch before each start, and posts a Rolling_Off one-shot when the speed drops back.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    /// <summary>
    /// The machinery rolling audio manager
    /// </summary>
    public class MachineryRollingAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;

        private PlayingAudioId _rollingEvent;
        private bool _isRolling;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void UpdateManager()
        {
            float speed = _vehicleService.MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour();

            // Speed from 0–150 km/h maps to 0–1; for example, 75 km/h gives 0.5.
            var velocity = MathUtils.Scale(Mathf.Abs(speed), 0, 150f, 0, 1);
            SetValue(AudioConstants.Parameters.Velocity, velocity);
            // The 0.5 km/h threshold applies in either direction. Below it, _isRolling ensures the
            // loop is stopped only once.
            if (Mathf.Abs(speed) > 0.5f)
            {
                if (_isRolling)
                    return;
                // The switch is set before the event so the loop starts on the earth variant.
                SetSwitch(AudioConstants.Switch.Rolling_Earth, _vehicleService.MainVehicle.Model3D.gameObject);
                _rollingEvent = PlayEvent(AudioConstants.Event.Rolling_On, _vehicleService.MainVehicle.Model3D.gameObject);
                _isRolling = true;
            }
            else if (_isRolling)
            {
                StopEvent(ref _rollingEvent, true);
                PlayEvent(AudioConstants.Event.Rolling_Off, _vehicleService.MainVehicle.Model3D.gameObject);
                _isRolling = false;
            }
        }

        private void OnVehicleReady()
        {
            // The base InitManager is called only once the vehicle is ready, not from this class's
            // own InitManager.
            base.InitManager();
        }
    }
}
