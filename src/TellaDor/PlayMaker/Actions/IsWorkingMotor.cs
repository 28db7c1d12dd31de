/*
 * Mirrors the main vehicle engine's IsWorking result into an FsmBool, either once on state entry
 * or every frame when everyFrame is set. The engine is looked up by the vehicle-ready callback
 * registered during injection.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions {

    /// <summary>
    /// Check if the motor is working well
    /// </summary>
    [ActionCategory("User Vehicle")]
    [Tooltip("is the motor working")]
    public class IsWorkingMotor : FsmStateAction {

        private IVehicleService vehicleService;
        private IEngine engine;

        //Model
        [Inject]
        public void PostInject(IVehicleService vehicleService) {
            this.vehicleService = vehicleService;
            vehicleService.SubscribeVehicleReady(() => {
                engine = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IEngine>();
            });
        }

        public FsmBool IsWorking;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void OnEnter() {
            Working();

            if (!everyFrame) {
                Finish();
            }
        }

        public override void OnUpdate() {
            Working();
        }

        void Working() {
            // Until both the engine and the service are ready, IsWorking keeps its previous value
            // instead of being set to false.
            if (ObjectUtil.IsNotNull(engine) && vehicleService.IsServiceReady) {
                IsWorking.Value = engine.IsWorking();
            }
        }

    }
}
