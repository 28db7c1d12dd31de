/*
 * Shows the seat-belt, handbrake and motor-preheating warnings straight from the data bus. Each
 * indicator is optional: it is registered in the sprite map, subscribed and unsubscribed only when
 * its descriptor image is assigned. Value changes go unmodified to the base ApplyOnPanel.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HCOM_BeltHandBPreheatingHandler : GenericPanelHandler
    {
        private HDES_BeltHandbrakePreheating _descriptor;
        

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descriptor = (HDES_BeltHandbrakePreheating)descriptor;

            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void InitDict()
        {
            // An unassigned image leaves its key out of the sprite map altogether, and
            // SubscribeToBus skips the same key.
            if (_descriptor.Belt != null) AddSprite(DataBusKey.Belt, _descriptor.Belt);
            if (_descriptor.Handbrake != null) AddSprite(DataBusKey.HandBrake, _descriptor.Handbrake);
            if (_descriptor.Preheating != null) AddSprite(DataBusKey.MotorPreheating, _descriptor.Preheating);
        }
        
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            // Each check matches InitDict, and UnsubscribeToBus uses the same checks, so
            // subscriptions stay paired.
            if (_descriptor.Belt != null) databus.SubscribeOnChangeValue(DataBusKey.Belt, ApplyOnPanel);
            if (_descriptor.Handbrake != null) databus.SubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            if (_descriptor.Preheating != null) databus.SubscribeOnChangeValue(DataBusKey.MotorPreheating, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            if (_descriptor.Belt != null) databus.UnsubscribeOnChangeValue(DataBusKey.Belt, ApplyOnPanel);
            if (_descriptor.Handbrake != null) databus.UnsubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);
            if (_descriptor.Preheating != null) databus.UnsubscribeOnChangeValue(DataBusKey.MotorPreheating, ApplyOnPanel);
        }
    }
}
