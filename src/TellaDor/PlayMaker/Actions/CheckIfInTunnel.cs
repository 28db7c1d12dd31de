/*
 * Copies the main vehicle's perception IsRoofed flag into isInTunnel, once on entry or every frame
 * when everyFrame is set.
 */
using HutongGames.PlayMaker;
using Zenject;
using VehicleDynamics;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("User Vehicle"), Tooltip("Check if the user vehicle is in a tunnel")]

    public class CheckIfInTunnel : FsmStateAction
    {
        [Inject]
        IVehicleService iVehicleService;

        public FsmBool isInTunnel;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void OnEnter()
        {
            base.OnEnter();
            CheckIfTunnel();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            CheckIfTunnel();
        }

        private void CheckIfTunnel()
        {
            // There is no readiness check here, so MainVehicle and its PerceptionController must
            // exist whenever the state runs.
            isInTunnel.Value = iVehicleService.MainVehicle.PerceptionController.IsRoofed;
        }
    }
}
