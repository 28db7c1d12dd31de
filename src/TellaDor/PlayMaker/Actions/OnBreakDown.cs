/*
 * Sends the Transition event when the main vehicle's breakdown controller raises OnBrokendown.
 * OnEnter attaches the handler and OnExit detaches it. The eventasigned flag pairs these calls, so
 * the handler is attached at most once.
 */
using HutongGames.PlayMaker;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using Zenject;

namespace TellaDor.PlayMaker.Actions {

    /// <summary>
    /// Attempts to send an event as a break down event is received.
    /// </summary>
    [ActionCategory("User Vehicle")]
    [Tooltip("Send an event if the vehicle suffers a BreakDown")]

    public class OnBreakDown : FsmStateAction {

		/// <summary>
		/// This flag prevents a second attach on re-entry and a detach when nothing was attached.
		/// </summary>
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
	        // When the controller is not available on entry, no handler is attached and no later
	        // retry is made during this state.
	        if (ObjectUtil.IsNotNull(vehicleService) 
                && ObjectUtil.IsNotNull(vehicleService.MainVehicle) 
                && ObjectUtil.IsNotNull(vehicleService.MainVehicle.BreakdownController)
                && !eventasigned) {

		        vehicleService.MainVehicle.BreakdownController.OnBrokendown += ActiveEvent;            
		        eventasigned = true;
            }
        }

	    public override void OnExit() {
		    if (ObjectUtil.IsNotNull(vehicleService) 
                && ObjectUtil.IsNotNull(vehicleService.MainVehicle) 
                && ObjectUtil.IsNotNull(vehicleService.MainVehicle.BreakdownController)
                && eventasigned) {
			    
				vehicleService.MainVehicle.BreakdownController.OnBrokendown -= ActiveEvent;
				eventasigned = false;
			}
		}

	    /// <summary>
	    /// The breakdown details are ignored; only the fact that a breakdown happened drives the
	    /// transition.
	    /// </summary>
	    void ActiveEvent(Breakdown breakdown) {
			if(ObjectUtil.IsNotNull(Transition)){
				Fsm.Event(Transition);
			}
		}
        
    }
}
