using HutongGames.PlayMaker;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions {

    /// <summary>
    /// Attempts to send an event as a vehicle is respawned
    /// </summary>
    [ActionCategory("User Vehicle")]
    [Tooltip("Send an event if the vehicle is respawned")]

    public class OnRespawn : FsmStateAction {

		private bool eventasigned = false;

	    //Model
	    [Inject]
	    public void PostInject(IVehicleService vehicleService) {
	        this.vehicleService = vehicleService;
	    }

	    private IVehicleService vehicleService;

        [Tooltip("Event to send.")]
        public FsmEvent Transition;

        public override void OnEnter() {
	        // The flag stops repeated entries from adding the handler more than once.
	        if (ObjectUtil.IsNotNull(vehicleService) && !eventasigned) {
		        vehicleService.OnCompletedSpawn += ActiveEvent;
		        eventasigned = true;//"eventasigned" control the first call that used to occurn at the first frame of the scene
            }
        }

	    public override void OnExit() {
		    if (ObjectUtil.IsNotNull(vehicleService) && eventasigned) {
				vehicleService.OnCompletedSpawn -= ActiveEvent;
				eventasigned = false;
			}
		}

	    void ActiveEvent() {
			if (ObjectUtil.IsNotNull(Transition) && ObjectUtil.IsNotNull(Fsm)) {
				Fsm.Event(Transition);
			}
		}
        
    }
}
