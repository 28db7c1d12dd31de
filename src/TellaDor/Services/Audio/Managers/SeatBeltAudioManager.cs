/*
 * Rings the seat belt alarm through a Unity AudioSource when the infraction service reports a
 * SecurityBelt infraction. It silences the alarm when the belt is fastened or the ignition key
 * value becomes negative. If a service is not ready yet, its subscription waits for that service's
 * OnServiceReady event, and each ready handler unsubscribes itself so it runs once. _keyState and
 * _beltState keep the latest data bus values.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class SeatBeltAudioManager : BaseAudioManager
    {
        [Inject]
        private IDataBusService _databus;

        [Inject] private Infraction.IInfractionService infractionService;

        public AudioSource seatBeltAudio;

        /// <summary>
        /// Stays -1 until the first ignition key change; any negative value stops the alarm.
        /// </summary>
        private int _keyState = -1;

        private bool _beltState;

        public float DelayStartSound = 3f;

        protected override void InitManager()
        {
            base.InitManager();
            if (infractionService.IsServiceReady)
            {
                infractionService.SubscribeAnyInfraction(OnInfraction);
            }
            else
                infractionService.OnServiceReady += OnInfractionServiceReady;

            if (_databus.IsServiceReady)
            {
                _databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, KeyStatus);
                _databus.SubscribeOnChangeValue(DataBusKey.Belt, BeltStatus);
            }
            else
                _databus.OnServiceReady += OnDatabusServiceReady;
        }

        private void OnDatabusServiceReady(IService service)
        {
            _databus.OnServiceReady -= OnDatabusServiceReady;
            _databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, KeyStatus);
            _databus.SubscribeOnChangeValue(DataBusKey.Belt, BeltStatus);
        }

        private void OnInfraction( Infraction.InfractionEventData infraction )
        {
            if ( infraction.Id == Infraction.InfractionId.SecurityBelt )
            {
                // AudioSource.Play restarts the clip if it is already playing, so repeated
                // infractions restart the alarm.
                PlayBeltAlarmSound();
            }
        }

        private void OnInfractionServiceReady( IService service )
        {
            infractionService.OnServiceReady -= OnInfractionServiceReady;
            infractionService.SubscribeAnyInfraction(OnInfraction);
        }

        private void KeyStatus(DataBusObject dataBusObject)
        {
            // The cast expects a boxed int in the data bus value; any other type throws
            // InvalidCastException.
            _keyState = (int) dataBusObject.Value;
            if (_keyState < 0) StopBeltAlarmSound();
        }

        private void BeltStatus(DataBusObject dataBusObject)
        {
            // The cast expects a boxed bool; only a fastened belt (true) acts, by stopping the
            // alarm.
            _beltState = (bool) dataBusObject.Value;
            if (_beltState) StopBeltAlarmSound();
        }

        void StopBeltAlarmSound()
        {
            seatBeltAudio.Stop();
        }

        void PlayBeltAlarmSound()
        {
            seatBeltAudio.Play();
        }

    }
}
