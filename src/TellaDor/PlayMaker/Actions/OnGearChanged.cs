/*
 * Fires the Transition event when the main vehicle's gear changes while the gearbox is manual and
 * the engine is running. Gear, engine-running and automatic flags are cached from the data bus,
 * both by an initial TryRead and by change subscriptions. OnUpdate compares the cached gear
 * against _lastGear. If the vehicle service is not ready on entry, subscription waits for
 * OnServiceReady. OnExit removes the bus handlers.
 */
using HutongGames.PlayMaker;
using TellaDor.Services;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions {
    /// <summary>
    /// Send a PlayMakerEvent if the current gear changes
    /// </summary>
    [ActionCategory("User Vehicle")]
    [Tooltip("Send an event if the vehicle have")]

    public class OnGearChanged : FsmStateAction {

        public FsmEvent Transition;
        
        private IVehicleService _vehicleService;
        private IDataBusService _databus;

        [Inject]
        public void PostInject(IVehicleService vehicleService, IDataBusService dataBusService) {
            _vehicleService = vehicleService;
            _databus = dataBusService;
        }

        [Tooltip("Repeat every frame.")]
        public bool everyFrame;

        private bool _isSubscribedToBus;
        private bool _isWorking;
        private bool _isAutomatic;
        private int _currentGear;
        private int _lastGear;

        public override void OnEnter() {
            base.OnEnter();
            
            // When the service is not ready, subscription is deferred to the ready event instead
            // of being done now.
            if(_vehicleService.IsServiceReady) SubscribeToBus();
            else _vehicleService.OnServiceReady += OnVehicleReady;
        }

        /// <summary>
        /// The handler removes itself first, so the deferred subscription runs only once per
        /// registration.
        /// </summary>
        private void OnVehicleReady(IService service) {
            _vehicleService.OnServiceReady -= OnVehicleReady;
            SubscribeToBus();
        }

        private void SubscribeToBus() {
            // _isSubscribedToBus makes a repeated call harmless while the handlers are already
            // attached.
            if (ObjectUtil.IsNotNull(_databus) && !_isSubscribedToBus) {
                DataBusObject dataBusObject;
                // Reading the current values before subscribing means the cached state is correct
                // even when no change is published after entry.
                if(_databus.TryRead(DataBusKey.Gear, out dataBusObject)) SetCurrentGear(dataBusObject);
                if(_databus.TryRead(DataBusKey.EngineRunning, out dataBusObject)) IsWorking(dataBusObject);
                if(_databus.TryRead(DataBusKey.IsAutomatic, out dataBusObject)) IsAutomatic(dataBusObject);

                _databus.SubscribeOnChangeValue(DataBusKey.Gear, SetCurrentGear);
                _databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsWorking);
                _databus.SubscribeOnChangeValue(DataBusKey.IsAutomatic, IsAutomatic);
                _isSubscribedToBus = true;
            }
        }

        private void UnsubscribeToBus() {
            if (ObjectUtil.IsNotNull(_databus) && _isSubscribedToBus) {
                _databus.UnsubscribeOnChangeValue(DataBusKey.Gear, SetCurrentGear);
                _databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsWorking);
                _databus.UnsubscribeOnChangeValue(DataBusKey.IsAutomatic, IsAutomatic);
                _isSubscribedToBus = false;
            }
        }

        private void IsAutomatic(DataBusObject dataBusObject) {
            if(ObjectUtil.IsNotNull(dataBusObject))
                _isAutomatic = (bool)dataBusObject.Value;
        }

        private void IsWorking(DataBusObject dataBusObject) {
            if(ObjectUtil.IsNotNull(dataBusObject))
                _isWorking = (bool)dataBusObject.Value;
        }

        private void SetCurrentGear(DataBusObject dataBusObject) {
            if(ObjectUtil.IsNotNull(dataBusObject))
                _currentGear = (int)dataBusObject.Value;
        }
        
        public override void OnUpdate() {
            // _lastGear starts at 0 and is not updated while the gearbox is automatic or the
            // engine is off. So entering in gear 2 with a running manual gearbox fires on the
            // first frame. A change made while the engine was off fires once it is running again.
            if(_isAutomatic || !_isWorking || (_lastGear == _currentGear)) return;
            _lastGear = _currentGear;
            // After this, the event fires again only when _currentGear differs from the gear just
            // recorded.
            Fsm.Event(Transition);
        }

        public override void OnExit() {
            base.OnExit();
            // After this, a later OnServiceReady handler may still be registered when the service
            // was never ready during the state.
            UnsubscribeToBus();
        }
    }
}
