/*
 * Shows machinery failure warnings from the data bus. InitDict pairs each failure sprite the
 * descriptor supplies with a bus key, and SubscribeToBus registers ApplyOnPanel for that key so
 * the base panel redraws it when the value changes. The descriptor must be assigned in
 * InitializeComponent before the base call, because all three overrides read it. Null sprites are
 * skipped the same way in each method, so a descriptor may configure any subset of the ten
 * failures.
 */
namespace TellaDor.HUD
{
    public class HCOM_MachineryFailuresHandler : GenericPanelHandler
    {
        private HDES_MachineryFailures _descriptor;

        /// <summary>
        /// The cast throws if the descriptor is not HDES_MachineryFailures; Initialized becomes
        /// true only once base initialization returns.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_MachineryFailures)descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        /// <summary>
        /// Field names and bus keys differ, so check the mapping when editing: FuelLevel is keyed
        /// by NoFuel, Warning by EngineFailure, TransmissionOilTemperature by
        /// LowTransmissionOilTemperature and CoolingLiquidOverheating by
        /// HighCoolingLiquidTemperature.
        /// </summary>
        protected override void InitDict()
        {
            // A failure can only be displayed if its sprite is set; without it the key is neither
            // registered nor subscribed.
            if (_descriptor.CoolingLiquidOverheating != null)
                AddSprite(DataBusKey.HighCoolingLiquidTemperature, _descriptor.CoolingLiquidOverheating);
            if (_descriptor.TransmissionOilTemperature != null)
                AddSprite(DataBusKey.LowTransmissionOilTemperature, _descriptor.TransmissionOilTemperature);
            if (_descriptor.EngineOilPressure != null)
                AddSprite(DataBusKey.LowMotorOilPressure, _descriptor.EngineOilPressure);
            if (_descriptor.EngineOilTemperature != null)
                AddSprite(DataBusKey.HighMotorOilTemperature, _descriptor.EngineOilTemperature);
            if (_descriptor.FuelLevel != null)
                AddSprite(DataBusKey.NoFuel, _descriptor.FuelLevel);
            if (_descriptor.EngineOverHeating != null)
                AddSprite(DataBusKey.Overheating, _descriptor.EngineOverHeating);
            if (_descriptor.HydraulicOilTemp != null)
                AddSprite(DataBusKey.HighHydraulicOilTemperature, _descriptor.HydraulicOilTemp);
            if (_descriptor.Battery != null)
                AddSprite(DataBusKey.BatteryFailure, _descriptor.Battery);
            if (_descriptor.TransmissionFailure != null)
                AddSprite(DataBusKey.TransmissionBroken, _descriptor.TransmissionFailure);
            if (_descriptor.Warning != null)
                AddSprite(DataBusKey.EngineFailure, _descriptor.Warning);
        }

        /// <summary>
        /// Every handler here is ApplyOnPanel. The entries are listed in a different order from
        /// InitDict but cover the same ten keys, each under the same null check.
        /// </summary>
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            if (_descriptor.CoolingLiquidOverheating != null)
                databus.SubscribeOnChangeValue(DataBusKey.HighCoolingLiquidTemperature, ApplyOnPanel);
            if (_descriptor.TransmissionOilTemperature != null)
                databus.SubscribeOnChangeValue(DataBusKey.LowTransmissionOilTemperature, ApplyOnPanel);
            if (_descriptor.EngineOilPressure != null)
                databus.SubscribeOnChangeValue(DataBusKey.LowMotorOilPressure, ApplyOnPanel);
            if (_descriptor.EngineOilTemperature != null)
                databus.SubscribeOnChangeValue(DataBusKey.HighMotorOilTemperature, ApplyOnPanel);
            if (_descriptor.FuelLevel != null)
                databus.SubscribeOnChangeValue(DataBusKey.NoFuel, ApplyOnPanel);
            if (_descriptor.HydraulicOilTemp != null)
                databus.SubscribeOnChangeValue(DataBusKey.HighHydraulicOilTemperature, ApplyOnPanel);
            if (_descriptor.Battery != null)
                databus.SubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            if (_descriptor.TransmissionFailure != null)
                databus.SubscribeOnChangeValue(DataBusKey.TransmissionBroken, ApplyOnPanel);
            if (_descriptor.EngineOverHeating != null)
                databus.SubscribeOnChangeValue(DataBusKey.Overheating, ApplyOnPanel);
            if (_descriptor.Warning != null)
                databus.SubscribeOnChangeValue(DataBusKey.EngineFailure, ApplyOnPanel);
        }

        /// <summary>
        /// Mirrors SubscribeToBus key for key with the same method group, so each subscription is
        /// removed; a failure added to one list must also go into the other and into InitDict.
        /// </summary>
        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            if (_descriptor.CoolingLiquidOverheating != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.HighCoolingLiquidTemperature, ApplyOnPanel);
            if (_descriptor.TransmissionOilTemperature != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.LowTransmissionOilTemperature, ApplyOnPanel);
            if (_descriptor.EngineOilPressure != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.LowMotorOilPressure, ApplyOnPanel);
            if (_descriptor.EngineOilTemperature != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.HighMotorOilTemperature, ApplyOnPanel);
            if (_descriptor.FuelLevel != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.NoFuel, ApplyOnPanel);
            if (_descriptor.HydraulicOilTemp != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.HighHydraulicOilTemperature, ApplyOnPanel);
            if (_descriptor.Battery != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            if (_descriptor.TransmissionFailure != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.TransmissionBroken, ApplyOnPanel);
            if (_descriptor.EngineOverHeating != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.Overheating, ApplyOnPanel);
            if (_descriptor.Warning != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.EngineFailure, ApplyOnPanel);
        }
    }
}
