/*
 * Reports whether the main vehicle's engine is running into an FsmBool, either once when the state
 * is entered or every frame when everyFrame is set. The engine reference is filled only by the
 * vehicle-ready callback registered at injection.
 */
using HutongGames.PlayMaker;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions {

    [ActionCategory("User Vehicle")]
    [Tooltip("Get if the Engine is Working or Not")]
    public class IsEngineWorking : FsmStateAction {

        //Model
        [Inject]
        public void PostInject(IVehicleService vehicleService) {
            vehicleService.SubscribeVehicleReady(() => {
                engine = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            });
        }
        private IEngine engine;

        public FsmBool EngineWorking;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void OnEnter() {
            base.OnEnter();

            DoGetWorking();

            if (!everyFrame) {
                Finish();
            }
        }

        public override void OnUpdate() {
            DoGetWorking();
        }

        void DoGetWorking() {
            // Until that callback has run, engine is null and the result is false rather than an
            // exception.
            EngineWorking.Value = engine != null && engine.IsWorking();
        }
    }
}
