/*
 * Hosts the battery needle on the HUD. It builds a NeedleHandler and, once the vehicle's static
 * info is available, an ElectricBatteryHandler that does the animating. If the vehicle service is
 * not ready, initialization waits for its OnServiceReady event. Battery-level updates move the
 * needle only while the engine runs and the key is at 0 or above. Key state -1 resets the needle,
 * and engine start replays the current key state.
 */
using UnityEngine;
using TellaDor.Services;
using VehicleDynamics;

namespace TellaDor.HUD
{
    /// <summary>
    /// EH5000/EC5000(Pseudo-anal贸gico)/EH5000 - GENESIS - Battery
    /// </summary>
    public class HCOM_ElectricBattery : GenericPanelHandler
    {
        
        private HDES_ElectricBattery _descriptor;
        
        protected NeedleHandler _needleHandler;
        
        private VehicleDatabase.UserVehicleHelper _userVehicleHelper;
        
        private ElectricBatteryHandler _electricBatteryHandler;
        
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_ElectricBattery)descriptor;
            _screen = screen;
            
            _needleHandler = new NeedleHandler(5, databus, coroutineService);
            
            if(((IService)iac).IsServiceReady)
                _userVehicleHelper = iac.StaticInfo;
            else
                ((IService)iac).OnServiceReady += VehicleServiceOnServiceReady;

            if (_userVehicleHelper != null)
            {
                base.InitializeComponent(screen, descriptor);
                
                _electricBatteryHandler = new ElectricBatteryHandler(_descriptor, coroutineService, _userVehicleHelper, _needleHandler);

                Initialized = true;
            }
        }
        
        /// <summary>
        /// This handler runs once: it unsubscribes itself first, then completes the steps
        /// InitializeComponent skipped and shows the component with the stored _screenData. If the
        /// static info is null, the component stays uninitialized.
        /// </summary>
        private void VehicleServiceOnServiceReady(IService service)
        {
            ((IService)iac).OnServiceReady -= VehicleServiceOnServiceReady;
            _userVehicleHelper = iac.StaticInfo;
            if (_userVehicleHelper == null) return;
            base.InitializeComponent(_screen, _descriptor);
            _electricBatteryHandler = new ElectricBatteryHandler(_descriptor, coroutineService, _userVehicleHelper, _needleHandler);
            Initialized = true;
            ShowComponent(_screenData);
        }

        /// <summary>
        /// Initialize UI components
        /// </summary>
        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            _electricBatteryHandler.SetInitialValues();
        }
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            // A Unity object's implicit bool is false when no pivot is assigned, so without a
            // needle the battery level is never subscribed. UnsubscribeToBus tests the same
            // condition.
            if (_descriptor.batteryNeedle.Pivot) 
                databus.SubscribeOnChangeValue(DataBusKey.BatteryLevel, OnBatteryLevel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus(); 
            if (_descriptor.batteryNeedle.Pivot)
                databus.UnsubscribeOnChangeValue(DataBusKey.BatteryLevel, OnBatteryLevel);
        }

        /// <summary>
        /// Original method to calculate BatteryNeedle 
        /// </summary>
        /// <param name="dataBusObject"></param>
        void OnBatteryLevel(DataBusObject dataBusObject)
        {         
            if (ObjectUtil.IsNull(_descriptor.batteryNeedle.Pivot))
                return;

            if (IsEngineRunning && KeyState >= 0 )
            {
                // The needle target is read back with NeedleValueFor rather than taken from
                // dataBusObject itself.
                _electricBatteryHandler.SetBatteryNeedle(NeedleValueFor(DataBusKey.BatteryLevel));
            }
        }
        
        /// <summary>
        /// ON_IGNITION_KEY
        /// </summary>
        /// <param name="dataBusObject"></param>
        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
            KeyState = (int)dataBusObject.Value;
            
            // Key ON or Vehicle Running
            if( KeyState >= 0 )
            {
                // At key 0 or above the needle updates even while the engine is off, unlike in
                // OnBatteryLevel.
                if (_descriptor.batteryNeedle.Pivot) 
                    _electricBatteryHandler.SetBatteryNeedle(NeedleValueFor(DataBusKey.BatteryLevel));
            }
            else if( KeyState == -1 )
            {
                // Key -1 returns the needle to the reading for 0; any other value below 0 changes
                // nothing.
                _electricBatteryHandler.SetInitialValues();
            }
        }
        /// <summary>
        /// ON_ENGINE_RUNNING
        /// </summary>
        /// <param name="dataBusObject"></param>
        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            IsEngineRunning = (bool)dataBusObject.Value;

            if (IsEngineRunning) 
            {
                // On engine start the ignition handler is replayed with the bus's IgnitionKey
                // value, using 0 as the fallback passed to GetValue, so the needle updates at
                // once. A stop only records the flag.
                OnIgnitionKey(new DataBusObject(DataBusKey.IgnitionKey, this.GetValue(DataBusKey.IgnitionKey, 0)));  
            }
        }
    }
}
