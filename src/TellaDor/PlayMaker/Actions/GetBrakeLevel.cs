/*
 * Polls the data bus for the BrakePedal float and stores it in BrakeLevel, once on entry or every
 * frame when everyFrame is set.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;
using VehicleDynamics.Sensor;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("User Vehicle"), Tooltip("Gets brake pression level and store it in a Float Variable")]
    public class GetBrakeLevel : FsmStateAction
    {
        private IDataBusService busService;

        public FsmFloat BrakeLevel;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        [Inject]
        public void PostInject(IDataBusService busService)
        {
            this.busService = busService;
        }

        public override void OnEnter()
        {
            DoGetBrakeLevel();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoGetBrakeLevel();
        }

        private void DoGetBrakeLevel()
        {
            // The service is only assigned by injection, and Read is attempted only after the bus
            // reports ready. Until both hold, BrakeLevel keeps its previous value rather than
            // being reset.
            if (busService.IsNotNull() && busService.IsServiceReady)
            {
                BrakeLevel.Value = busService.Read<float>(DataBusKey.BrakePedal);
            }
        }
    }
}
