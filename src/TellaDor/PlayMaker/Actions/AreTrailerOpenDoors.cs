/*
 * Mirrors the data-bus BreakDoor value into DoorsOpen through a change subscription instead of
 * polling. OnEnter and the bus ready event both go through RegisterChangedValue, which subscribes
 * only once the bus reports ready. OnExit unsubscribes and clears the flag, so the next entry
 * subscribes again.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;

namespace TellaDor.PlayMaker.Actions
{
	[ActionCategory("User Vehicle"), Tooltip("Check if truck-bus-minibus doors are open ir not")]
	public class AreTrailerOpenDoors: FsmStateAction
	{
		public FsmBool DoorsOpen;
        private IDataBusService databus;

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;
        
        [Zenject.InjectAttribute]
        public void PostInject(IDataBusService dataBusService)
        {
            databus = dataBusService;

            if (!databus.IsServiceReady)
                databus.OnServiceReady += OnServiceReady;
        }
        
        /// <summary>
        /// Keeps a second subscription from being added when both OnEnter and the ready event fire.
        /// It also lets OnExit skip unsubscribing when nothing was subscribed.
        /// </summary>
        private bool registered = false;

        public override void OnEnter()
        {
            base.OnEnter();
            RegisterChangedValue();
        }

        void IsBreakDoor(DataBusObject data)
        {
            // Values that are not bool are ignored, and DoorsOpen keeps its last value.
            if (data.Value is bool) {
                DoorsOpen.Value = (bool) data.Value;
            }
        }

        public override void OnExit()
        {
            base.OnExit();

            if (registered) {
                databus.UnsubscribeOnChangeValue(DataBusKey.BreakDoor, IsBreakDoor);
                registered = false;
            }
        }

        void OnServiceReady(IService service)
        {
            RegisterChangedValue();
        }

        void RegisterChangedValue()
        {
            if (databus.IsServiceReady && !registered)
            {
                registered = true;
                databus.SubscribeOnChangeValue(DataBusKey.BreakDoor, IsBreakDoor);
            }
        }
    }
}
