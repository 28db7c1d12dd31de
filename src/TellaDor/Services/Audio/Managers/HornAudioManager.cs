/*
 * Turns presses and releases of input button 33 into Horn_On and Horn_Off events on the vehicle
 * model. Dependencies arrive through the injected Construct method. If no input service was
 * injected, nothing is subscribed.
 */
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Audio.Managers
{
    public class HornAudioManager : BaseAudioManager
    {
        private IVehicleService _vehicleService;
        private IInputService _inputService;

        private PlayingAudioId _horn;

        [Inject]
        public void Construct(IVehicleService vehicleService, IInputService inputService)
        {
            _vehicleService = vehicleService;
            _inputService = inputService;
        }
        
        protected override void InitManager()
        {
            if (ObjectUtil.IsNull(_inputService))
                return;

            _inputService.SubscribeButtonPressed(HornActive, 33);
            _inputService.SubscribeButtonReleased(HornInactive, 33);
        }

        private void HornActive(InputEventData obj)
        {
            // _horn holds the last event posted, on or off, and FinalizeManager stops whichever
            // one it is.
            _horn = PlayEvent(AudioConstants.Event.Horn_On, _vehicleService.MainVehicle.Model3D);
        }

        private void HornInactive(InputEventData obj)
        {
            _horn = PlayEvent(AudioConstants.Event.Horn_Off, _vehicleService.MainVehicle.Model3D);
        }
        
        protected override void FinalizeManager()
        {
            StopEvent(ref _horn);
            
            // Unsubscribes with the same handlers and button id that InitManager used.
            _inputService.UnsubscribeButtonPressed(HornActive, 33);
            _inputService.UnsubscribeButtonReleased(HornInactive, 33);

            base.FinalizeManager();
        }
    }
}
