/*
 * Shows a single hand accelerator LED sprite whose visibility follows the HandAcceleratorLED bus
 * value, and which starts hidden once initial values are set.
 */
namespace TellaDor.HUD
{
    public class HCOM_MachineryHandAcceleratorHandler : GenericPanelHandler
    {
        private HDES_MachineryHandAccelerator _descriptor;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_MachineryHandAccelerator)descriptor;
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void InitDict()
        {
            if (_descriptor.HandAccelerator != null)
                AddSprite(DataBusKey.HandAcceleratorLED, _descriptor.HandAccelerator);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            if (_descriptor.HandAccelerator != null)
                databus.SubscribeOnChangeValue(DataBusKey.HandAcceleratorLED, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            if (_descriptor.HandAccelerator != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.HandAcceleratorLED, ApplyOnPanel);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // Base values are applied first, then the LED is forced off, so it starts hidden
            // whatever the base set.
            ForceDisplayIndicators(false);
        }

        protected override void DisplayIndicators(bool state)
        {
            // Visibility comes from reading HandAcceleratorLED through GetValue, with state passed
            // along; ForceDisplayIndicators applies state directly and never consults the bus.
            SetActive(_descriptor.HandAccelerator, this.GetValue<bool>(DataBusKey.HandAcceleratorLED, state));
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            SetActive(_descriptor.HandAccelerator, state);
        }
    }
}
