/*
 * Extends MSPLightsHandler with two more indicator images, front fog lights and warning lights.
 * InitDict links each bus key to its image, and each key is subscribed to the inherited
 * ApplyOnPanel. The two display overrides set these images either from their bus values or both to
 * one given state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class BHPLightsHandler : MSPLightsHandler
    {
        HDES_BHP_Lights _descLights;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLights = GetComponent<HDES_BHP_Lights>();
            base.InitializeComponent(screen, descriptor);
        }

        protected override void InitDict()
        {
			base.InitDict();
            AddSprite(DataBusKey.FrontFogLights, _descLights.FrontLights);
            AddSprite(DataBusKey.WarningLights, _descLights.Warning);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            
            databus.SubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
     
            databus.UnsubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
        }

        protected override void DisplayIndicators(bool state)
        {
            // GetValue receives state as its second argument for both keys, so the caller's flag
            // is passed along with each bus lookup.
            SetActive(_descLights.FrontLights, this.GetValue(DataBusKey.FrontFogLights, state));
            SetActive(_descLights.Warning, this.GetValue(DataBusKey.WarningLights, state));
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            SetActive(_descLights.FrontLights, state);
            SetActive(_descLights.Warning, state);
        }
    }
}
