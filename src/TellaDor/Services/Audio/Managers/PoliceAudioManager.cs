/*
 * Plays the police siren on the main vehicle model while the Siren input is held. A press starts
 * it, and a release stops the handle from the latest press. The subscriptions are made in
 * InitManager only when the input service was injected, and they are removed in FinalizeManager.
 */
using UnityEngine;
using Zenject;


namespace TellaDor.Services.Audio.Managers
{
    public class PoliceAudioManager : BaseAudioManager
    {
        [Inject]
        private VehicleDynamics.IVehicleService vehicleService;

        [Inject]
        private IInputService inputService;

        private PlayingAudioId siren;

        protected override void InitManager()
        {
            if (ObjectUtil.IsNull(inputService)) return;
            inputService.SubscribeButtonPressed(SirenActive, WgInputAction.Siren);
            inputService.SubscribeButtonReleased(SirenInactive, WgInputAction.Siren);
        }

        void SirenActive(InputEventData obj)
        {
            // Each press replaces siren without stopping the earlier handle.
            siren = PlayEvent(AudioConstants.Event.PoliceSiren, vehicleService.MainVehicle.Model3D);
        }

        void SirenInactive(InputEventData obj)
        {
            StopEvent(siren);
        }

        protected override void FinalizeManager()
        {
            inputService.UnsubscribeButtonPressed(SirenActive, WgInputAction.Siren);
            inputService.UnsubscribeButtonReleased(SirenInactive, WgInputAction.Siren);
        }
    }

}
