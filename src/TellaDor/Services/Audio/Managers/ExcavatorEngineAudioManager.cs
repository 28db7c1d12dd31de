/*
 * Drives excavator engine sounds every frame from the ignition and engine state. It sets the Rpm
 * parameter, posts one-shot Motor_On and Motor_Off events when the engine starts and stops, and
 * plays a cranking event while the key is held at Ignite. InitManager registers OnVehicleReady,
 * which fetches the ignition controller and engine that UpdateManager needs. FinalizeManager stops
 * the cranking event if one is held.
 */
using Zenject;
using VehicleDynamics;

namespace TellaDor.Services.Audio.Managers
{
    public class ExcavatorEngineAudioManager : BaseAudioManager
    {
        [Inject]
        private IVehicleService _vehicleService;

        private IIgnitionController _ignitionKey;
        private IEngine _engine;

        private PlayingAudioId _currentEvent;
        /// <summary>
        /// Starts true, so the first update with the engine already running plays Motor_On. After
        /// that, Motor_On and Motor_Off are posted only when the engine state changes.
        /// </summary>
        private bool _wasStopped = true;
        private bool isIgniting = false;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void FinalizeManager() 
        {
            StopEvent(ref _currentEvent, true);
        }

        protected override void UpdateManager()
        {
            // Engine RPM from 0 to MaxRpm is mapped onto the 0–1 Rpm parameter.
            float rpm = MathUtils.Scale(_engine.Rpm(), 0.0f, _engine.MaxRpm, 0.0f, 1.0f);
            SetValue(AudioConstants.Parameters.Rpm, rpm);

            if (_engine.IsWorking())
            {
                if (_wasStopped)
                {
                        PlayEvent(AudioConstants.Event.Motor_On, _vehicleService.MainVehicle.Model3D);
                }  
                _wasStopped = false;
            }
            else
            {
                if (!_wasStopped)
                    PlayEvent(AudioConstants.Event.Motor_Off, _vehicleService.MainVehicle.Model3D);  
                _wasStopped = true;
            }

            // Cranking plays while the key is at Ignite, the engine is off and the key is not
            // blocked. Once the engine starts, the else branch stops the cranking and clears
            // isIgniting for the next attempt.
            if (_ignitionKey.KeyStatus == IgnitionState.Ignite && !_engine.IsWorking() && !_ignitionKey.IsBlocked)
            {
                if (!isIgniting)
                {
                    _currentEvent = PlayEvent(AudioConstants.Event.Motor_In, _vehicleService.MainVehicle.Model3D);
                    isIgniting = true;
                }
            }
            else
            {
                StopEvent(_currentEvent, true);
                isIgniting = false;
            }

        }

        private void OnVehicleReady()
        {
            _ignitionKey = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IIgnitionController>();
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
        }
    }
}
