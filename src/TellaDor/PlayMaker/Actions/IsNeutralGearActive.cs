/*
 * Sets an FsmBool to whether the main vehicle's gearbox is in neutral, either once on entering the
 * state or every frame when everyFrame is set. The gearbox is looked up in the vehicle-ready
 * callback registered during injection, and every read goes through DoGetNeutralGear.
 */
using HutongGames.PlayMaker;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions {
    
    /// <summary>
    /// Check if the neutral gear is engaged
    /// </summary>
    [ActionCategory("User Vehicle")]
    [Tooltip("Return true if the current enganged gear is neutral")]

    public class IsNeutralGearActive : FsmStateAction {

        //Model
	    [Inject]
	    public void PostInject(IVehicleService vehicleService) {
	        vehicleService.SubscribeVehicleReady(() => {
	            gearboxController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IGearbox>();
	        });
	    }

        private IGearbox gearboxController;
        
        public FsmBool NeutralGear;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void OnEnter() {
            base.OnEnter();

            DoGetNeutralGear();

            if (!everyFrame) {
                Finish();
            }
        }

        public override void OnUpdate() {
            DoGetNeutralGear();
        }

        void DoGetNeutralGear() {
            // The gearbox is null until the vehicle-ready callback has set
            // the gearbox.
            if (gearboxController == null) {
                // NeutralGear keeps whatever value it already had; it is not reset to false.
                return;
            }
            // Gear number 0 counts as neutral, and any other value, for example 3 or a negative
            // gear, gives false.
            NeutralGear.Value = gearboxController.Gear() == 0;
        }

    }
}
