using System.Collections;
using UnityEngine;
using static VehiclePhysics.Gearbox;

namespace TellaDor.HUD
{
    /// <summary>
    /// Gear number LEDs and the R, N and D direction lamps.
    /// </summary>
    public class LPGearHandler : GenericPanelHandler
    {
        #region Private Fields

        private HDES_LP_Gear _descGear;
        private int _keyState = -1;
        private bool _isEngineRunning;
        /// <summary>
        /// While true, gear updates are ignored so they do not overwrite the lamp test.
        /// </summary>
        private bool _isInitialAnimation;
        private bool _isContraRotating;

        #endregion Private Fields

        #region Public Methods

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descGear = GetComponent<HDES_LP_Gear>();
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }
        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Responsável por iniciar as inscrições nos itens de nav bus.
        /// </summary>
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.Gear, SetGear);
            databus.SubscribeOnChangeValue(DataBusKey.AutomaticGear, SetAutomaticGear);
        }

        /// <summary>
        /// Responsável por remover as inscrições de nos itens de nav bus.
        /// </summary>
        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.Gear, SetGear);
            databus.UnsubscribeOnChangeValue(DataBusKey.AutomaticGear, SetAutomaticGear);
        }

        /// <summary>
        /// Evento acionado quando a maquina é desligada.
        /// </summary>
        /// <param name="dataBusObject"></param>
        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        /// <summary>
        /// Evento acionado quando o status da chave da maquina é alterado.
        /// </summary>
        /// <param name="dataBusObject"></param>
        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
            // Same key handling as the other panels: -1 is off, and only the change from -1 to on
            // starts the 2-second test.
            if (_keyState.Equals(-1))
            {
                _keyState = (int)dataBusObject.Value;

                if (!_keyState.Equals(-1))
                {
                    StartCoroutine(nameof(InitialAnimation), InitialAnimationSeconds);
                }
            }
            else if (!_keyState.Equals(-1))
            {
                _keyState = (int)dataBusObject.Value;

                if (_keyState.Equals(-1))
                {
                    ForceDisplayIndicators(false);
                    StopCoroutine(nameof(InitialAnimation));
                    // The flag must be reset by hand because a stopped coroutine never reaches its
                    // own reset.
                    _isInitialAnimation = false;
                }
            }
        }
        /// <summary>
        /// Responsável por definir os valores padrões assim que a osc é instanciada na cena.
        /// </summary>
        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            ForceDisplayIndicators(false);
        }

        protected override void DisplayIndicators(bool state)
        {
            // Automatic and Manual are optional on the descriptor, so they are null-checked. After
            // the test Automatic is lit and Manual is dark.
            if (_descGear.Automatic != null)
                SetActive(_descGear.Automatic, true);

            if (_descGear.Manual != null)
                SetActive(_descGear.Manual, false);

            SetGear(new DataBusObject(DataBusKey.Gear, GetValue(DataBusKey.Gear, 0)));
            // The default mode is AutomaticGear cast from 3. The object is built with the Gear
            // key, but SetAutomaticGear reads only its Value.
            SetAutomaticGear(new DataBusObject(DataBusKey.Gear, GetValue(DataBusKey.AutomaticGear, 3)));
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            //Marcador de Stage
            if (_descGear.Automatic != null)
                SetActive(_descGear.Automatic, state);

            //Marcador de Select Stage
            if (_descGear.Manual != null)
                SetActive(_descGear.Manual, state);

            //Marcador "R"
            SetActive(_descGear.Reverse, state);

            //Marcador "N"
            SetActive(_descGear.Neutral, state);

            //Marcador "D"
            SetActive(_descGear.Forward, state);

            //Número de marchas indicadoras
            EnableGears(state);
        }
        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Responsável por controlar a exibição dos indicadores quando a chave for ligada e desligada.
        /// </summary>
        /// <param name="dataBusObject">Objeto contendo informações sobre a chave</param>
        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            // Same logic as OnIgnitionKey, but not subscribed to anything shown here.
            if (_keyState.Equals(-1))
            {
                _keyState = (int)dataBusObject.Value;

                if (!_keyState.Equals(-1))
                {
                    StartCoroutine(nameof(InitialAnimation), InitialAnimationSeconds);
                }
            }
            else if (!_keyState.Equals(-1))
            {
                _keyState = (int)dataBusObject.Value;

                if (_keyState.Equals(-1))
                {
                    ForceDisplayIndicators(false);
                    StopCoroutine(nameof(InitialAnimation));
                    _isInitialAnimation = false;
                }
            }
        }

        /// <summary>
        /// Responsável por exibir a visar na inicialização da OSC.
        /// </summary>
        /// <param name="seconds">Tempo em que deve ser exibido a visar.</param>
        private IEnumerator InitialAnimation(float seconds)
        {
            // The flag is set before the LEDs are forced on, so bus updates during the 2 seconds
            // are dropped.
            _isInitialAnimation = true;
            ForceDisplayIndicators(true);
            yield return new WaitForSeconds(seconds);
            _isInitialAnimation = false;
            // Redraws gear and direction from the stored bus values once the test ends.
            DisplayIndicators(false);
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        private void SetGear(DataBusObject dataBusObject)
        { 
            if(!_keyState.Equals(-1) && ! _isInitialAnimation)
            {
                int gear = (int)dataBusObject.Value;

                // While counter-rotating, gear 0 is shown. Abs maps a negative gear onto the same
                // LED index, e.g. -2 lights Gears[2].
                if(GetValue<bool>(DataBusKey.IsContraRotating, false))
                    gear = 0;

                gear = Mathf.Abs(gear);
            
                // Only the LED whose index equals the gear lights. A gear at or above Gears.Length
                // lights none.
                for(int i = 0; i < _descGear.Gears.Length; i++)
                    SetActive(_descGear.Gears[i], i == gear);
            }
        }

        private void SetAutomaticGear(DataBusObject dataBusObject)
        {
            if(!_keyState.Equals(-1) && ! _isInitialAnimation)
            {
                bool isContraRotating = GetValue(DataBusKey.IsContraRotating, false);
                AutomaticGear mode = (AutomaticGear)dataBusObject.Value;

                SetActive(_descGear.Forward, mode == AutomaticGear.D && isContraRotating == false);
                // Uses the non-short-circuit |. N lights for mode N or whenever counter-rotating,
                // and D and R are then dark.
                SetActive(_descGear.Neutral, mode == AutomaticGear.N | isContraRotating == true);
                SetActive(_descGear.Reverse, mode == AutomaticGear.R && isContraRotating == false);
            }
        }

        /// <summary>
        /// Responsável por responder com o estado dos leds das marchas.
        /// </summary>
        /// <param name="state"> Estado que indica se estão ligados ou não.</param>
        private void EnableGears(bool state)
        {
            for(int i = 0; i < _descGear.Gears.Length; i++)
            {
                SetActive(_descGear.Gears[i], state);
            }
        }
        #endregion Private Methods
    }
}
