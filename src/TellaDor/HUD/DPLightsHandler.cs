/*
 * Maps light-related bus keys to panel icons. InitDict pairs each key with its image, and change
 * subscriptions send those keys to the inherited ApplyOnPanel. The blinkers are not in the
 * dictionary: Update drives them every frame through CheckBlinkers, and DisplayIndicators sets
 * them from bus values.
 */
namespace TellaDor.HUD
{
    public class DPLightsHandler : MSPLightsHandler
    {
        private HDES_DP_Lights _descLights;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLights = GetComponent<HDES_DP_Lights>();

            base.InitializeComponent(screen, descriptor);
        }

        protected override void InitDict()
        {
            base.InitDict();
            // The FullBeamLights key drives the BeamLights image, and the BeamLights key drives
            // the CrossLights image.
            AddSprite(DataBusKey.FullBeamLights, _descLights.BeamLights);
            AddSprite(DataBusKey.BeamLights, _descLights.CrossLights);
            AddSprite(DataBusKey.FrontFogLights, _descLights.FrontFogLights);
            AddSprite(DataBusKey.RearFogLights, _descLights.RearFogLights);
            AddSprite(DataBusKey.WarningLights, _descLights.Warning);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();

            databus.SubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();

            databus.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.BeamLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.FrontFogLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.RearFogLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
        }

        /// <summary>
        /// Shows each light from its bus value, with state passed as the fallback. Unlike InitDict,
        /// this also covers both blinkers.
        /// </summary>
        protected override void DisplayIndicators(bool state)
        {
            SetActive(_descLights.BeamLights, GetValue(DataBusKey.FullBeamLights, state));
            SetActive(_descLights.CrossLights, GetValue(DataBusKey.BeamLights, state));
            SetActive(_descLights.FrontFogLights, GetValue(DataBusKey.FrontFogLights, state));
            SetActive(_descLights.RearFogLights, GetValue(DataBusKey.RearFogLights, state));
            SetActive(_descLights.LeftBlinker, GetValue(DataBusKey.LeftBlinkerLights, state));
            SetActive(_descLights.RightBlinker, GetValue(DataBusKey.RightBlinkerLights, state));
            SetActive(_descLights.Warning, GetValue(DataBusKey.WarningLights, state));
        }

        /// <summary>
        /// Switches all seven icons together, regardless of bus values.
        /// </summary>
        protected override void ForceDisplayIndicators(bool state)
        {
            SetActive(_descLights.BeamLights, state);
            SetActive(_descLights.CrossLights, state);
            SetActive(_descLights.FrontFogLights, state);
            SetActive(_descLights.RearFogLights, state);
            SetActive(_descLights.LeftBlinker, state);
            SetActive(_descLights.RightBlinker, state);
            SetActive(_descLights.Warning, state);
        }

        /// <summary>
        /// Runs every frame so blinker icons are refreshed outside bus notifications.
        /// </summary>
        void Update()
        {
            CheckBlinkers(_descLights.LeftBlinker, _descLights.RightBlinker);
        }
    }
}
