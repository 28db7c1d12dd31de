/*
 * Plays the unfastened-seatbelt warning on the main vehicle's model when the Belt key is written
 * on the data bus while the engine runs and the vehicle is faster than a serialized threshold, and
 * stops it otherwise. Construct receives the services. InitManager resolves the engine and speed
 * sensor and subscribes HandleBelt. FinalizeManager unsubscribes and stops any playing warning.
 * The id of the playing warning is kept in _beltAudioId, so a repeated write does not start a
 * second copy.
 */
using TellaDor.Configuration;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Sensor;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class BeltAudioManager : BaseAudioManager
    {
        /// <summary>
        /// Speed in km/h that must be exceeded before the warning can start; it can be edited in
        /// the inspector.
        /// </summary>
        [SerializeField] private float _minSpeedToStartAudio = 0.25f;

        private IVehicleService _vehicleService;
        private PlayingAudioId  _beltAudioId;
        private IEngine         _engine;
        private IDataBusService _databusService;
        private ISensorController _sensor;

        [Inject]
        public void Construct(IVehicleService vehicleService, IDataBusService dataBusService)
        {
            _vehicleService = vehicleService;
            _databusService = dataBusService;
        }

        /// <summary>
        /// MainVehicle must already exist when this runs, because the engine and the sensor are
        /// fetched from it directly.
        /// </summary>
        protected override void InitManager()
        {
            _engine = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            _sensor = _vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISensorController>();
            _databusService.SubscribeOnWriteValue(DataBusKey.Belt, HandleBelt);
        }

        private void HandleBelt(DataBusObject beltState)
        {
            // This is an unboxing cast, so a value on the Belt key that is not a bool throws
            // InvalidCastException.
            var beltInserted = (bool) beltState.Value;

            // The conditions are checked again only when the belt value is written, so a later
            // change of speed or engine alone neither starts nor stops the warning.
            if (!beltInserted && _engine.IsWorking() && _sensor.SpeedInKmPerHour > _minSpeedToStartAudio)
            {
                if(_beltAudioId == null)
                    _beltAudioId = PlayEvent(AudioConstants.Event.Belt_On, _vehicleService.MainVehicle.Model3D);
            }
            else
                StopEvent(ref _beltAudioId, true);
        }

        protected override void FinalizeManager()
        {
            _databusService.UnsubscribeOnWriteValue(DataBusKey.Belt, HandleBelt);
            StopEvent(ref _beltAudioId, true);
            base.FinalizeManager();
        }

        private void CheackSignal(ref PlayingAudioId playingAudioId, float normalizedSignal, AudioID positiveEvent, AudioID negativeEvent, GameObject soundSource)
        {
            if (normalizedSignal > 0f)
            {
                if(playingAudioId == null)
                    playingAudioId = PlayEvent(positiveEvent, soundSource);
            }
            else if (normalizedSignal < 0f)
            {
                if(playingAudioId == null)
                    playingAudioId = PlayEvent(negativeEvent, soundSource);
            }
            else
                StopEvent(ref playingAudioId, true);
        }
    }
}
