/*
 * Plays the speed limit warning on this manager's own GameObject whenever the data bus reports
 * true for trying to go faster than the limit. A false value only updates the flag. The
 * subscription is made in InitManager only when the data bus was injected.
 */
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class SpeedLimitAudioManager : BaseAudioManager
    {
        [Inject]
        private IDataBusService databus;

        PlayingAudioId speedLimitAudio = null;

        private bool _isExceedSpeedLimit = false;
        protected override void InitManager()
        {
            if (ObjectUtil.IsNotNull(databus))
            {
                databus.SubscribeOnChangeValue(DataBusKey.IsTriyingMoveFasterThanSpeedLimit, ExceedSpeeedLimit);
            }
        }

        private void ExceedSpeeedLimit(DataBusObject dataBusObject)
        {
            // The cast expects a boxed bool; any other value type throws InvalidCastException.
            _isExceedSpeedLimit = (bool)dataBusObject.Value;

            if (_isExceedSpeedLimit)
            {
                // Each true notification starts a new warning instance, and its handle is not
                // stored.
                PlayEvent(AudioConstants.Event.Speedlimitwarning, base.gameObject);
            }
        }
        protected override void FinalizeManager()
        {
            if (ObjectUtil.IsNotNull(speedLimitAudio))
            {
                StopEvent(speedLimitAudio);
                speedLimitAudio = null;
            }
            base.FinalizeManager();
        }
    }
}
