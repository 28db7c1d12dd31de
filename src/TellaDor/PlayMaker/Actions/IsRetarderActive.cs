/*
 * Derives a retarder-active flag from four data bus keys. OnEnter subscribes a write handler for
 * each key, and each handler caches one boolean. DoGetRetarder combines the four booleans into the
 * FsmBool, either once or every frame. OnExit unsubscribes the same handlers and clears the cached
 * flags, so each state entry starts again from false.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using VehiclePhysics.Specialized;
using Zenject;

namespace TellaDor.PlayMaker.Actions {

    [ActionCategory("User Vehicle")]
    [Tooltip("Check if the retarder of the vehicle is active")]

    public class IsRetarderActive : FsmStateAction {

        private IDataBusService dataBus;

        /// <summary>
        /// The four flags change only inside the write handlers below, so they reflect the last
        /// value written to their key since the state was entered.
        /// </summary>
        private bool isRetarderActive;
        private bool isRetarderPedal;
        private bool isRetarderMode;
        private bool speedSetActive;

        //Model
        [Inject]
        public void PostInject(IDataBusService _dataBus) {
            dataBus = _dataBus;
        }

        public FsmBool retarderActive;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        public override void OnEnter() {
            base.OnEnter();
            dataBus.SubscribeOnWriteValue(DataBusKey.Retarder, TruckRetarder);
            dataBus.SubscribeOnWriteValue(DataBusKey.RetarderPedal, RetarderPedal);
            dataBus.SubscribeOnWriteValue(DataBusKey.AutoSpeedMode, AutoSpeedMode);
            dataBus.SubscribeOnWriteValue(DataBusKey.IsSpeedSetActive, SpeedSetActive);

            // At this point the flags still hold their reset values unless a write has already
            // reached a handler.
            DoGetRetarder();
            if (!everyFrame) {
                Finish();
            }
        }

        public override void OnExit() {
            base.OnExit();
            dataBus.UnsubscribeOnWriteValue(DataBusKey.Retarder, TruckRetarder);
            dataBus.UnsubscribeOnWriteValue(DataBusKey.RetarderPedal, RetarderPedal);
            dataBus.UnsubscribeOnWriteValue(DataBusKey.AutoSpeedMode, AutoSpeedMode);
            dataBus.UnsubscribeOnWriteValue(DataBusKey.IsSpeedSetActive, SpeedSetActive);
            // Clearing here keeps a later entry from reporting a retarder state left over from the
            // previous visit.
            ResetValues();
        }

        public override void OnUpdate() {
            DoGetRetarder();
        }

        void DoGetRetarder() {
            // True when either the retarder lever or the pedal is engaged, or when auto speed mode
            // is Retarder and a set speed is active. For example, lever 0, pedal 0.05, mode
            // Retarder and speed set true gives true through the second clause; pedal 0.3 alone
            // also gives true.
            retarderActive.Value = !(isRetarderActive == false && isRetarderPedal == false) || (isRetarderMode == true && speedSetActive == true);
        }
        
        void TruckRetarder(DataBusObject dataBusObject) {
            // The Retarder value is unboxed as an int, and any positive setting counts as active.
            isRetarderActive = (int)dataBusObject.Value > 0;
        }

        void RetarderPedal(DataBusObject dataBusObject) {
            // Pedal travel must exceed 0.1; a value of exactly 0.1 counts as released.
            isRetarderPedal = (float)dataBusObject.Value > 0.1f;
        }

        void AutoSpeedMode(DataBusObject dataBusObject) {
            isRetarderMode = (VPDieselElectricController.AutoSpeedMode)dataBusObject.Value == VPDieselElectricController.AutoSpeedMode.Retarder;
        }

        void SpeedSetActive(DataBusObject dataBusObject) {
            speedSetActive = (bool) dataBusObject.Value;
        }

        void ResetValues() {
            isRetarderActive = false;
            isRetarderPedal = false;
            isRetarderMode = false;
            speedSetActive = false;
        }

    }
}
