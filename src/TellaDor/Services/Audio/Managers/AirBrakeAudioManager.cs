/*
 * Plays an air-brake release sound on the main vehicle when the stronger of two brake inputs rises
 * past one threshold and then falls below a lower one. It plays at most once per repeat interval.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class AirBrakeAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService vehicleService;
        [Inject] private IInputService inputService;

        public int brakeAxis = 0;
        public int handBrakeAxis = 29;
        public float boilerPercentage = .3f;
        public float soundPercentage = .1f;
        public float timeRepeatSound = 30f;
        
        private bool _boilerActive;
        private float _initialTime;
        private float _brake = 0;

        protected override void UpdateManager()
        {
            GetMaxBrake();
            CheckBrakeAudio();
        }

        private void CheckBrakeAudio()
        {
            // With the defaults, input must exceed 0.3 to arm and drop below 0.1 to fire; values
            // in between change nothing.
            if(!_boilerActive && _brake > boilerPercentage)
                _boilerActive = true;
            if (_boilerActive && _brake < soundPercentage)
            {
                _boilerActive = false;
                // Disarms even when the interval blocks the sound, so another press is needed
                // before the next release can sound.
                if(RepeatTimeHasPassed())
                    PlayBrake();
            }
        }
        private void GetMaxBrake()
        {
            // cogemos la palanca que brake más fuerza aplique
            _brake = Mathf.Max(inputService.GetAxis(brakeAxis), inputService.GetAxis(handBrakeAxis));
        }


        public void PlayBrake()
        {
            _initialTime = Time.unscaledTime;
            PlayEvent(AudioConstants.Event.Air_Brake, vehicleService.MainVehicle.Model3D);
        }

        private bool RepeatTimeHasPassed()
        {
            // _initialTime starts at 0, so with the default 30 s no release sounds before 30 s of
            // unscaled time have passed.
            return (Time.unscaledTime - _initialTime) > timeRepeatSound;
        }

    }
}
