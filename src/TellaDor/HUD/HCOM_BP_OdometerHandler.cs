/*
 * Bus-driven odometer panel that draws the total odometer on the six-column counter and the
 * distance traveled on the four-column one, both through one shared BP_OdometerHandler. Values
 * arrive either from bus change notifications or from a redraw that reads the current bus values.
 */
using TellaDor.Services.Telemetry;

namespace TellaDor.HUD
{
    public class HCOM_BP_OdometerHandler : GenericPanelHandler
    {
        protected HDES_BP_Odometers _descriptor;
        private BP_OdometerHandler _handler;

        public override void InitializeComponent (IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_BP_Odometers) descriptor;
            // Built before the base call; Initialized is then set unconditionally, with no wait
            // for any service.
            _handler = new BP_OdometerHandler (_descriptor);
            base.InitializeComponent (screen, descriptor);
            Initialized = true;
        }

        protected override void SubscribeToBus ()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue (DataBusKey.Odometer, OnOdometer);
            databus.SubscribeOnChangeValue (DataBusKey.DistanceTraveled, OnDistanceTraveled);
        }

        protected override void UnsubscribeToBus ()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue (DataBusKey.Odometer, OnOdometer);
            databus.UnsubscribeOnChangeValue (DataBusKey.DistanceTraveled, OnDistanceTraveled);
        }

        protected override void DisplayIndicators (bool state)
        {
            // The state argument is ignored, and both draws use the stored bus values with a
            // default of 0, so Display and Force behave the same.
            OnOdometer (new DataBusObject (DataBusKey.Odometer, GetValue (DataBusKey.Odometer, 0.0f)));
            OnDistanceTraveled (new DataBusObject (DataBusKey.DistanceTraveled, GetValue (DataBusKey.DistanceTraveled, 0.0f)));
        }

        protected override void ForceDisplayIndicators (bool state)
        {
            OnOdometer (new DataBusObject (DataBusKey.Odometer, GetValue (DataBusKey.Odometer, 0.0f)));
            OnDistanceTraveled (new DataBusObject (DataBusKey.DistanceTraveled, GetValue (DataBusKey.DistanceTraveled, 0.0f)));
        }

        private void OnOdometer (DataBusObject data)
        {
            // The cast unboxes the value, so the bus must hold a boxed float; another boxed type
            // such as double throws InvalidCastException.
            _handler.SetExtendedKilometer (_descriptor.Odometer, (float) data.Value);
        }

        private void OnDistanceTraveled (DataBusObject data)
        {
            _handler.SetKilometer (_descriptor.DistanceTraveled, (float) data.Value);
        }
    }
}
