/*
 * Reports a stall into an FsmBool only when the engine was working on the previous evaluation and
 * has now stalled. A stall while the key state is 1 or the gear is neutral is not reported.
 * OnVehicleReady, registered at injection, caches the vehicle and its input, gearbox and engine
 * components. DoGetStalled uses enginewasworking to carry one evaluation's engine state into the
 * next.
 */
using HutongGames.PlayMaker;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    /// <summary>
    /// Return if the motor have beens stalled for any reason
    /// </summary>
    [ActionCategory("User Vehicle")]
    [Tooltip("Get if the motor have been stalled for any reason")]
    public class IsStalledMotor : FsmStateAction
    {

        private IVehicleService vehicleService;

        //Model
        [Inject]
        public void PostInject(IVehicleService vehicleService) {
            this.vehicleService = vehicleService;
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        void OnVehicleReady() {
            vehicle = vehicleService.MainVehicle.Dynamics;
            vehicleInput = vehicle.GetInteriorComponent<IVehicleInput>();
            gearboxController = vehicle.GetInteriorComponent<IGearbox>();
            engineController = vehicle.GetInteriorComponent<IEngine>();
        }

        /// <summary>
        /// Holds the IsWorking result from the previous evaluation, so a stall counts only on the
        /// step right after a running engine stops.
        /// </summary>
        private bool enginewasworking = false;

        private IVehicle vehicle;
        private IVehicleInput vehicleInput;
        private IGearbox gearboxController;
        private IEngine engineController;

        public FsmBool IsStalled;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void OnEnter()
        {

		    // Resetting this makes the first evaluation after entry report false, even if the
		    // engine has already stalled.
		    enginewasworking = false;
            DoGetStalled();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoGetStalled();
        }

        void DoGetStalled()
        {
            if (ObjectUtil.IsNotNull(vehicle) && vehicleService.IsServiceReady)
            {
                if (enginewasworking)
                {
                    // Trace: on one frame the engine is working, so the result is false and the
                    // flag becomes true. On the next frame the engine is stalled with key state 2
                    // and gear 3, so the result is true.
                    IsStalled.Value = engineController.IsStalled() && vehicleInput.KeyState() != 1 && gearboxController.Gear() != 0;
                }
                else
                {
                    IsStalled.Value = false;
                }
                // This is updated after the check so that the comparison always uses the previous
                // evaluation's engine state.
                enginewasworking = engineController.IsWorking();                
            }
        }
    }
}
