/*
 * Polls the data bus for the ClutchPedal float and stores it in ClutchLevel, once on entry or
 * every frame when everyFrame is set.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;
using VehicleDynamics.Sensor;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("User Vehicle"), Tooltip("Gets clutch pression level and store it in a Float Variable")]

    public class GetClutchLevel : FsmStateAction
    {
        private IDataBusService busService;

        public FsmFloat ClutchLevel;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        [Inject]
        public void PostInject(IDataBusService busService)
        {
            this.busService = busService;
        }

        public override void OnEnter()
        {
            DoGetClutchLevel();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoGetClutchLevel();
        }

        private void DoGetClutchLevel()
        {
            // The service is only assigned by injection, and Read is attempted only after the bus
            // reports ready. Until both hold, ClutchLevel keeps its previous value rather than
            // being reset.
            if (busService.IsNotNull() && busService.IsServiceReady)
            {
                ClutchLevel.Value = busService.Read<float>(DataBusKey.ClutchPedal);
            }
        }
    }
}
