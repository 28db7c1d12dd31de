/*
 * Reports whether the retarder is requested, either through the pedal or through the auto speed
 * preselection, into an FsmBool on state entry or every frame. The brakes and auto speed mode
 * components are cached in OnVehicleReady, which is registered at injection time.
 */
using HutongGames.PlayMaker;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions {

    [ActionCategory("User Vehicle")]
    [Tooltip("Check if the retarder of the vehicle is active")]

    public class IsRetarderPedalActive : FsmStateAction {

        //Model
        [Inject]
        public void PostInject(IVehicleService vehicleService) {
            this.vehicleService = vehicleService;
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        void OnVehicleReady() {
            rigidFrameHaulerBrakes = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IRigidFrameHaulerBrakes>();
            autoSpeedMode = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<IAutoSpeedMode>();
        }

        private IVehicleService vehicleService;
        private IRigidFrameHaulerBrakes rigidFrameHaulerBrakes;
        private IAutoSpeedMode autoSpeedMode;

        public FsmBool retarderPedalActive;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void OnEnter() {
            base.OnEnter();

            DoGetRetarder();

            if (!everyFrame) {
                Finish();
            }
        }

        public override void OnUpdate() {
            DoGetRetarder();
        }

        void DoGetRetarder() {
            // Until the service is ready and the brakes component exists, retarderPedalActive
            // keeps its previous value.
            if (vehicleService.IsServiceReady && ObjectUtil.IsNotNull(rigidFrameHaulerBrakes)) {
                // The pedal threshold is 0.2 inclusive. For example, a pedal at 0.15 with a
                // preselection other than Retarder gives false, while a pedal at 0.2 gives true.
                retarderPedalActive.Value = rigidFrameHaulerBrakes.RetarderPedal >= 0.2f || autoSpeedMode.ActiveAutoSpeedMode == PreselectionAutoSpeedMode.Retarder;
            }
        }

    }
}
