
/*
 * Extends the MSP lights panel with front and back work-light indicators read from a descriptor
 * component on the same GameObject. Each override calls its base first, then adds the two lamps to
 * the same key-to-sprite map, bus subscriptions and display paths, so both lamp sets stay in step.
 */
namespace TellaDor.HUD
{
    public class BDZPLightsHandler : MSPLightsHandler
    {
        private HDES_BDZP_Lights _descLights;

        public override void InitializeComponent (IHScreen screen, IHComponentDescriptor descriptor)
        {
            // Taken with GetComponent rather than from the descriptor argument, and assigned
            // before the base call.
            _descLights = GetComponent<HDES_BDZP_Lights>();
            base.InitializeComponent (screen, descriptor);
        }

        protected override void InitDict ()
        {
            base.InitDict();
            AddSprite (DataBusKey.FrontWorkLights, _descLights.FrontLights);
            AddSprite (DataBusKey.BackWorkLights, _descLights.BackLights);
        }

        protected override void SubscribeToBus ()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue (DataBusKey.FrontWorkLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue (DataBusKey.BackWorkLights, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus ()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue (DataBusKey.FrontWorkLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue (DataBusKey.BackWorkLights, ApplyOnPanel);
        }

        protected override void DisplayIndicators (bool state)
        {
            // Each lamp follows its own bus value, with state handed to GetValue as the fallback.
            SetActive (_descLights.FrontLights, GetValue (DataBusKey.FrontWorkLights, state));
            SetActive (_descLights.BackLights, GetValue (DataBusKey.BackWorkLights, state));
        }

        protected override void ForceDisplayIndicators (bool state)
        {
            // Bypasses the bus and sets both lamps to state.
            SetActive (_descLights.FrontLights, state);
            SetActive (_descLights.BackLights, state);
        }
    }
}
