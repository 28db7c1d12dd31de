/*
 * Sends one of three FSM events, chosen by the user vehicle type in the vehicle's HUD
 * configuration. The choice is made on entry when the service is ready; otherwise it is made from
 * the vehicle-ready callback. All events go to eventTarget.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions {

    /// <summary>
    /// Send an event according to the type of the user vehicle.
    /// </summary>
    [ActionCategory("User Vehicle")]
    [Tooltip("Fork according to the type of User Vehicle")]

    public class SwitchVehicleType : FsmStateAction {

        private IVehicleService _vehicleService;
        private UserVehicleType _vehicleType;

        [Inject]
        public void PostInject(IVehicleService vehicleService) {
            _vehicleService = vehicleService;
        }
	    
	    [Tooltip("Where to send the event.")]
        public FsmEventTarget eventTarget;
        
        [Tooltip("The event to send when it is a light vehicle.")]
        public FsmEvent sendEventLightVehicle;
        
        [Tooltip("The event to send when it is a medium vehicle.")]
		public FsmEvent sendEventMediumVehicle;
		
		[Tooltip("The event to send when it is a heavy vehicle.")]
		public FsmEvent sendEventHeavyVehicle;

        public override void OnEnter() {
            base.OnEnter();
            
            // Either path ends in GetUserVehicleType, so exactly one event is sent per resolution.
            if(_vehicleService.IsServiceReady) GetUserVehicleType();
            else _vehicleService.SubscribeVehicleReady(GetUserVehicleType);
        }

        private void GetUserVehicleType() {
            // The type is read from the static vehicle info at the moment of the call, not cached
            // at injection.
            _vehicleType = _vehicleService.StaticInfo.HudConfigurationParameters.UserVehicleType;
            switch (_vehicleType) {
                case UserVehicleType.Light:
                    Fsm.Event(eventTarget, sendEventLightVehicle);
                    break;
                case UserVehicleType.Medium:
                    Fsm.Event(eventTarget, sendEventMediumVehicle);
                    break;
                case UserVehicleType.Heavy:
                    Fsm.Event(eventTarget, sendEventHeavyVehicle);
                    break;
                // Any type other than Light, Medium or Heavy falls back to the light-vehicle
                // event.
                default:
                    Fsm.Event(eventTarget, sendEventLightVehicle);
                    break;
            }
        }
	}
}
