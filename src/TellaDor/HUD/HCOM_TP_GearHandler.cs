/*
 * Shows the current gear on a HUD panel from data-bus changes. Bus callbacks write incoming values
 * through properties that also push them into the shared TP_GearHandler, and most then ask it to
 * redraw with SetGear. A callback can serve several keys and uses the message id to choose which
 * property changes. SetInitialValues feeds stored bus values through those same callbacks.
 * SubscribeToBus and UnsubscribeToBus register identical key and callback pairs. The vehicle's
 * static info is handed to the handler only when the vehicle becomes ready.
 */
using VehicleDatabase;
using System;

namespace TellaDor.HUD
{
    public class HCOM_TP_GearHandler : GenericPanelHandler
    {
        HDES_TP_Gear _descriptor;
        TP_GearHandler _gearHandler;
        private UserVehicleHelper _userVehicleHelper;
        private bool _isAutomatic;
        private bool _isManual;
        private bool _isPreselectedGear;
        private bool _isGearboxShifting;
        private int _gear;
        private int _gearInSecuencial;
        private int _automaticGear;
        private bool _isTemporalMode;
        private bool _isStartPositionKey;

        /// <summary>
        /// Setters write both the local field and _gearHandler, so the handler must already exist.
        /// The local copy lets a callback reassign values it does not change.
        /// </summary>
        public bool IsAutomatic { get => _isAutomatic; set { _isAutomatic = value; _gearHandler.IsAutomatic = value; } }
        public bool IsManual { get => _isManual; set { _isManual = value; _gearHandler.IsManual = value; } }
        public bool IsPreselectedGear { get => _isPreselectedGear; set { _isPreselectedGear = value; _gearHandler.IsPreselectedGear = value;} }
        public bool IsGearboxShifting { get => _isGearboxShifting; set { _isGearboxShifting = value; _gearHandler.IsGearboxShifting = value;} }
        public int Gear { get => _gear; set { _gear = value; _gearHandler.Gear = value; } }

        public int GearInSecuencial { get => _gearInSecuencial; set { _gearInSecuencial = value; _gearHandler.GearInSecuencial = value;} }
        public int AutomaticGear { get => _automaticGear; set { _automaticGear = value; _gearHandler.AutomaticGear = value;} }
        public bool IsTemporalMode { get => _isTemporalMode; set { _isTemporalMode = value; _gearHandler.IsTemporalMode = value;} }
        public bool IsStartPositionKey { get => _isStartPositionKey; set { _isStartPositionKey = value; _gearHandler.IsStartPositionKey = value;} }
        /// <summary>
        /// Because this is an override, engine state set through the property anywhere, including
        /// from base class code, also reaches _gearHandler.
        /// </summary>
        protected override bool IsEngineRunning
        {
            get { return base.IsEngineRunning; }
            set
            {
                base.IsEngineRunning = value;
                _gearHandler.IsEngineRunning = value;
            }
        }
        /// <summary>
        /// The gear handler is built first; OnServiceReady, at once or when the vehicle gets
        /// ready, hands it the vehicle's static info.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_TP_Gear)descriptor;
            base.InitializeComponent(screen, descriptor);
            _gearHandler = new TP_GearHandler(_descriptor, _userVehicleHelper, coroutineService);
            iac.SubscribeVehicleReady(OnServiceReady);
            Initialized = true;
        }

        /// <summary>
        /// The handler was built while _userVehicleHelper was unassigned, so it receives the static
        /// info here once the vehicle is ready.
        /// </summary>
        void OnServiceReady() 
        { 
            _userVehicleHelper = iac.StaticInfo;
            _gearHandler.UserVehicleHelper = _userVehicleHelper;
        }
        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // Bus messages are built from stored values and fed to the same callbacks that live
            // updates use. AutomaticGear passes 3 as the fallback.
            SetTransmision(new DataBusObject(DataBusKey.IsManual, GetValue<bool>(DataBusKey.IsManual)));
            SetTransmision(new DataBusObject(DataBusKey.IsAutomatic, GetValue<bool>(DataBusKey.IsAutomatic)));
            SetGear(new DataBusObject(DataBusKey.Gear, GetValue<int>(DataBusKey.Gear)));
            SetGear(new DataBusObject(DataBusKey.GearInSecuencial, GetValue<int>(DataBusKey.GearInSecuencial)));
            SetPreselectedGear(new DataBusObject(DataBusKey.IsPreselectedGear, GetValue<bool>(DataBusKey.IsPreselectedGear)));
            SetGear(new DataBusObject(DataBusKey.AutomaticGear, GetValue<int>(DataBusKey.AutomaticGear, 3)));
            // IsGearboxShifting goes through SetGear, which reads its payload as a bool because of
            // its key.
            SetGear(new DataBusObject(DataBusKey.IsGearboxShifting, GetValue<bool>(DataBusKey.IsGearboxShifting)));
            OnTemporalMode(new DataBusObject(DataBusKey.IsTemporalMode, GetValue<bool>(DataBusKey.IsTemporalMode)));
        }
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            // Both transmission keys share one callback, and four keys share SetGear. Each pair
            // has to appear in UnsubscribeToBus with the same delegate.
            databus.SubscribeOnChangeValue(DataBusKey.IsAutomatic, SetTransmision);
            databus.SubscribeOnChangeValue(DataBusKey.IsManual, SetTransmision);
            databus.SubscribeOnChangeValue(DataBusKey.Gear, SetGear);
            databus.SubscribeOnChangeValue(DataBusKey.GearInSecuencial, SetGear);
            databus.SubscribeOnChangeValue(DataBusKey.IsPreselectedGear, SetPreselectedGear);
            databus.SubscribeOnChangeValue(DataBusKey.AutomaticGear, SetGear);
            databus.SubscribeOnChangeValue(DataBusKey.IsGearboxShifting, SetGear);
            databus.SubscribeOnChangeValue(DataBusKey.IsTemporalMode, OnTemporalMode);
        }

      

        void OnTemporalMode(DataBusObject dataBusObject)
        {
            IsTemporalMode = (bool)dataBusObject.Value;
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.IsAutomatic, SetTransmision);
            databus.UnsubscribeOnChangeValue(DataBusKey.IsManual, SetTransmision);
            databus.UnsubscribeOnChangeValue(DataBusKey.Gear, SetGear);
            databus.UnsubscribeOnChangeValue(DataBusKey.GearInSecuencial, SetGear);
            databus.UnsubscribeOnChangeValue(DataBusKey.IsPreselectedGear, SetPreselectedGear);
            databus.UnsubscribeOnChangeValue(DataBusKey.AutomaticGear, SetGear);
            databus.UnsubscribeOnChangeValue(DataBusKey.IsGearboxShifting, SetGear);
            databus.UnsubscribeOnChangeValue(DataBusKey.IsTemporalMode, OnTemporalMode);
        }
        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
          int keyState = (int)dataBusObject.Value;
            // Key 0 or 1 with the engine off marks the start position, and -1 clears it. Any other
            // state keeps the flag and only redraws.
            if ((keyState == 0 || keyState == 1) && !IsEngineRunning)
            {
                IsStartPositionKey = true;
                _gearHandler.SetGear();
            }
            else if (keyState == -1)
            {
                IsStartPositionKey = false;
                _gearHandler.SetGear();
            }
            else
            {
                _gearHandler.SetGear();
            }
        }
        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            IsEngineRunning = (bool)dataBusObject.Value;
            _gearHandler.SetGear();
        }

        void SetPreselectedGear(DataBusObject data)
        {
            // A message with any other key leaves the flag as it was, and no redraw is requested.
            IsPreselectedGear = data.Id.Equals(DataBusKey.IsPreselectedGear) ? (bool)data.Value : IsPreselectedGear;
        }
        void SetGear(DataBusObject data)
        {
            // Only the property whose key matches data.Id takes the payload, and the rest are
            // reassigned their current values. For example, an AutomaticGear message with value 4
            // sets AutomaticGear to 4, leaves Gear, GearInSecuencial and IsGearboxShifting as they
            // were, and then redraws once.
            Gear = data.Id.Equals(DataBusKey.Gear) ? (int)data.Value : Gear;
            GearInSecuencial = data.Id.Equals(DataBusKey.GearInSecuencial) ? (int)data.Value : GearInSecuencial;
            AutomaticGear = data.Id.Equals(DataBusKey.AutomaticGear) ? (int)data.Value : AutomaticGear;
            IsGearboxShifting = data.Id.Equals(DataBusKey.IsGearboxShifting) ? (bool)data.Value : IsGearboxShifting;
            _gearHandler.SetGear();
        }
        void SetTransmision(DataBusObject data)
        {
            // One transmission flag is stored by key, without calling SetGear.
            IsAutomatic = data.Id.Equals(DataBusKey.IsAutomatic) ? (bool)data.Value : IsAutomatic;
            IsManual = data.Id.Equals(DataBusKey.IsManual) ? (bool)data.Value : IsManual;
        }
    }
}
