/*
 * Reports whether the main vehicle's fifth wheel is uncoupled into an FsmBool, either once on
 * state entry or every frame when everyFrame is set. Injection stores the vehicle service and
 * registers OnVehicleReady. That callback caches the vehicle dynamics in query and its fifth-wheel
 * component in fifthWheel. Until it runs, query is null and the result is forced to false.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions {

    /// <summary>
    /// Check if the Fifth Wheel is open
    /// </summary>
    [ActionCategory("User Vehicle")]
    [Tooltip("Get if the fifth wheel is open")]
    public class IsFifthWheelOpen : FsmStateAction {

        //Model
        [Inject]
        public void PostInject(IVehicleService vehicleService) {
            this.vehicleService = vehicleService;
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        void OnVehicleReady() {
            query = vehicleService.MainVehicle.Dynamics;
            fifthWheel = query.GetInteriorComponent<IFifthWheel>();
        }

        private IVehicleService vehicleService;
        private IVehicle query;
        private IFifthWheel fifthWheel;

        public FsmBool FifthWheelOpen;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        private bool isbus = false;

        public override void OnEnter() {
            base.OnEnter();

            GetFifthWheelOpen();

            if (!everyFrame) {
                Finish();
            }
        }

        public override void OnUpdate() {
            GetFifthWheelOpen();
        }

        void GetFifthWheelOpen() {
            if (ObjectUtil.IsNotNull(query)) {
                // The bus check is repeated on each evaluation. A bus, or a vehicle without
                // trailers, always reports the fifth wheel as closed, so IsCoupled is read only
                // for a non-bus vehicle that has trailers.
                isbus = vehicleService.StaticInfo.IsBus();
                if (vehicleService.HasTrailers && !isbus) {
                    FifthWheelOpen.Value = !fifthWheel.IsCoupled;
                } else {
                    FifthWheelOpen.Value = false;
                }
            } else {
                // No vehicle has been cached yet, so the fifth wheel is reported as closed.
                FifthWheelOpen.Value = false;
            }
        }

    }
}
