/*
 * Plays a seatbelt alarm on this object a few seconds after a security-belt infraction, unless the
 * belt is fastened by then. It stops the alarm when the belt is fastened or the ignition key value
 * goes negative. Subscriptions to the infraction service and data bus are made at once if each is
 * ready, or deferred to its OnServiceReady. AlarmAudio holds the one playing alarm and is cleared
 * on stop, so a later infraction can sound again.
 */
using System.Collections;
using System.Collections.Generic;
using TellaDor.Services.Infraction;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class AlarmAudioManager : BaseAudioManager
    {
        public float DelayStartSound = 3f;
        private PlayingAudioId AlarmAudio = null;
        [Inject] private IDataBusService _databus;
        [Inject] private IInfractionService infractionService;
        private int _keyState = -1;
        private bool _beltState;
        [Inject] protected ICoroutineService coroutineService;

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
            // Unsubscribes first, so this handler runs only once even if readiness is raised
            // again.
            _databus.OnServiceReady -= OnDatabusServiceReady;
            _databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, KeyStatus);
            _databus.SubscribeOnChangeValue(DataBusKey.Belt, BeltStatus);
        }

        private void OnInfractionServiceReady(IService service)
        {
            infractionService.OnServiceReady -= OnInfractionServiceReady;
            infractionService.SubscribeAnyInfraction(OnInfraction);
        }

        private void OnInfraction(InfractionEventData infraction)
        {
            if(infraction.Id == InfractionId.SecurityBelt)
            {
                coroutineService.StartCoroutine(this, PlayBeltAlarmSound());
            }
        }

        private IEnumerator<float> PlayBeltAlarmSound()
        {
            yield return CoroutineUtils.WaitForSeconds(DelayStartSound);
            // Checked after the delay, so fastening the belt during the wait prevents the alarm. A
            // second infraction while the alarm plays adds nothing.
            if(ObjectUtil.IsNull(AlarmAudio) && !_beltState)
                AlarmAudio = PlayEvent(AudioConstants.Event.Belt_On, gameObject);
        }

        private void KeyStatus(DataBusObject dataBusObject)
        {
            // Value must box an int, or the cast throws; the field holds -1 until the first
            // update.
            _keyState = (int) dataBusObject.Value;
            if (_keyState < 0)
                StopBeltAlarmSound(ref AlarmAudio);
        }

        private void BeltStatus(DataBusObject dataBusObject)
        {
            // Value must box a bool, or the cast throws.
            _beltState = (bool) dataBusObject.Value;
            if(_beltState)
                StopBeltAlarmSound(ref AlarmAudio);
        }

        private void StopBeltAlarmSound(ref PlayingAudioId alarmAudio)
        {
            StopEvent(ref alarmAudio);
        }

        protected override void FinalizeManager()
        {
            // Only the data bus handlers are removed here; the infraction subscription stays.
            StopBeltAlarmSound(ref AlarmAudio);
            _databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, KeyStatus);
            _databus.UnsubscribeOnChangeValue(DataBusKey.Belt, BeltStatus);
        }
    }
}
