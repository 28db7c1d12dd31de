/*
 * Posts engine on and off one-shots and the cranking sound from the engine and ignition state, and
 * sets the RPM parameter every frame. _wasStopped turns IsWorking into edges, so Motor_On posts
 * once per start and Motor_Off once per stop. Cranking plays while the key is at Ignite and the
 * engine is not yet running, and it stops as soon as either condition ends.
 */
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    class MachineryEngineAudioManager : BaseAudioManager
    {
        [Inject] private IVehicleService _vehicleService;

        private IEngine _engine;
        private IIgnitionController _ignition;

        /// <summary>
        /// This starts true, so an engine already running on the first frame posts Motor_On, while
        /// an engine that is off posts nothing.
        /// </summary>
        private bool _wasStopped = true;
        private PlayingAudioId _currentEvent = null;
        private bool isIgniting = false;

        protected override void InitManager()
        {
            _vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        protected override void FinalizeManager()
        {
            StopEvent(ref _currentEvent);
        }

        protected override void UpdateManager()
        {
            // RPM from 0–3000 maps to 0–1; for example, 1500 rpm gives 0.5.
            var rpm = MathUtils.Scale(_engine.Rpm(), 0, 3000f, 0, 1f);
            SetValue(AudioConstants.Parameters.Rpm, rpm);

            if (_engine.IsWorking())
            {
                if (_wasStopped)
                {
                    PlayEvent(AudioConstants.Event.Motor_On,
                              _vehicleService.MainVehicle.Model3D);
                }
                _wasStopped = false;
            }
            else
            {
                if (!_wasStopped)
                    PlayEvent(AudioConstants.Event.Motor_Off,
                              _vehicleService.MainVehicle.Model3D);
                _wasStopped = true;
            }

            // Cranking ends when the key leaves Ignite or when the engine catches, and the engine
            // catching is the same frame Motor_On posts above.
            if (_ignition.KeyStatus == IgnitionState.Ignite && _engine.IsWorking() == false)
            {
                if (!isIgniting)
                {
                    _currentEvent = PlayEvent(AudioConstants.Event.Motor_In,
                                              _vehicleService.MainVehicle.Model3D);
                    isIgniting = true;
                }
            }
            else
            {
                StopEvent(ref _currentEvent);
                isIgniting = false;
            }
        }

        private void OnVehicleReady()
        {
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            _ignition = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IIgnitionController>();
        }
    }
}
