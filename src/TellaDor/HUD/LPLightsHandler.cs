namespace TellaDor.HUD
{
    /// <summary>
    /// Beam, work, blinker and warning lamps. Rear work lights and warning lamp are optional and
    /// skipped when not assigned.
    /// </summary>
    public class LPLightsHandler : MSPLightsHandler
    {
        #region Private Fields
        private HDES_LP_Lights _descLights;
        #endregion Private Fields

        #region Public Methods
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLights = GetComponent<HDES_LP_Lights>();
            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }
        #endregion Public Methods

        #region Protected Methods
        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.FullBeamLights, _descLights.BeamLights);
            AddSprite(DataBusKey.FrontWorkLights, _descLights.FrontLights);

            // The optional lamps are only registered and subscribed when present, so ApplyOnPanel
            // never meets an unassigned image.
            if (_descLights.RearLights != null)
                AddSprite(DataBusKey.BackWorkLights, _descLights.RearLights);

            if (_descLights.Warning != null)
                AddSprite(DataBusKey.WarningLights, _descLights.Warning);
        }

        /// <summary>
        /// Inscreve em eventos do NavBus relacionados aos Ids dos leds que iram responsáveis por responder os eventos das luzes da maquina.
        /// </summary>
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.FrontWorkLights, ApplyOnPanel);

            if (_descLights.RearLights != null)
                databus.SubscribeOnChangeValue(DataBusKey.BackWorkLights, ApplyOnPanel);

            if (_descLights.Warning != null)
                databus.SubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);

        }

        /// <summary>
        /// Desinscreve em eventos do NavBus relacionados aos Ids dos leds que iram responsáveis por responder os eventos das luzes da maquina.
        /// </summary>
        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.FrontWorkLights, ApplyOnPanel);

            if (_descLights.RearLights != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.BackWorkLights, ApplyOnPanel);

            if (_descLights.Warning != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.WarningLights, ApplyOnPanel);
        }

        /// <summary>
        /// Indica se deve ou não exibir os indicadores gráficos de determinada OSC.
        /// Implementação particular de cada OSC.
        /// </summary>
        /// <param name="state">Estado que indica se deve ou não exibir.</param>
        protected override void DisplayIndicators(bool state)
        {
            SetActive(_descLights.BeamLights, GetValue(DataBusKey.FullBeamLights, state));
            SetActive(_descLights.FrontLights, GetValue(DataBusKey.FrontWorkLights, state));
            
            if (_descLights.RearLights != null)
                SetActive(_descLights.RearLights, GetValue(DataBusKey.BackWorkLights, state));

            // Blinkers get no change subscription. Between redraws they are driven by
            // CheckBlinkers in Update.
            SetActive(_descLights.LeftBlinker, GetValue(DataBusKey.LeftBlinkerLights, state));
            SetActive(_descLights.RightBlinker, GetValue(DataBusKey.RightBlinkerLights, state));

            if (_descLights.Warning != null)
                SetActive(_descLights.Warning, GetValue(DataBusKey.WarningLights, state));
        }

        /// <summary>
        /// Indica se deve ou não exibir os indicadores gráficos de determinada OSC.
        /// Implementação particular de cada OSC.
        /// </summary>
        /// <param name="state">Estado que indica se deve ou não exibir.</param>
        protected override void ForceDisplayIndicators(bool state)
        {
            SetActive(_descLights.BeamLights, state);
            SetActive(_descLights.FrontLights, state);

            if (_descLights.RearLights != null)
                SetActive(_descLights.RearLights, state);
            SetActive(_descLights.LeftBlinker, state);
            SetActive(_descLights.RightBlinker, state);

            if (_descLights.Warning != null)
                SetActive(_descLights.Warning, state);
        }
        #endregion Protected Methods

        #region Private Methods
            /// <summary>
            /// Runs every frame so the blinker lamps follow the blink state continuously.
            /// </summary>
            private void Update()
        {
            CheckBlinkers(_descLights.LeftBlinker, _descLights.RightBlinker);
        }
        #endregion Private Methods
    }
}
