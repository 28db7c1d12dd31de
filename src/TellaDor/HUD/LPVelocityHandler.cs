using System.Collections;
using UnityEngine;
using VehicleDynamics;
using TMPro;

namespace TellaDor.HUD
{
    /// <summary>
    /// Two-digit speed readout made of units and tens LED sets, plus an optional km/h lamp.
    /// </summary>
    public class LPVelocityHandler : GenericPanelHandler
    {
        #region Private Fields
        //Componentes associados ao sensor de velocidade do veiculo.
        IEngine engine;
        private HDES_LP_Velocity _descVelocity;
        private int _keyState = -1;
        private bool _isEngineRunning;
        private bool _isInitialAnimation;
        #endregion Private Fields

        #region Public Methods
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descVelocity = GetComponent<HDES_LP_Velocity>();
            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }
        #endregion Public Methods

        #region Protected Methods

        /// <summary>
        /// Responsável por iniciar as inscrições nos eventos dos IDs.
        /// </summary>
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.Velocity, VelocityDisplayBehaviour);
        }

        /// <summary>
        /// Responsável por desiniciar as inscrições nos eventos dos IDs.
        /// </summary>
        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.Velocity, VelocityDisplayBehaviour);
        }

        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;

            // Redraws the speed when the engine starts, so the readout is not left stale from
            // before.
            if (_isEngineRunning)
                VelocityDisplayBehaviour(new DataBusObject(DataBusKey.Velocity, GetValue(DataBusKey.Velocity, 0f)));
        }

        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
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
                    EnableLed(false);
                    StopCoroutine(nameof(InitialAnimation));
                    // Reset by hand because a stopped coroutine never reaches its own reset.
                    _isInitialAnimation = false;
                }
            }
        }
        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            EnableLed(false);
        }
        #endregion Protected Methods

        #region Private Methods

        /// <summary>
        /// Responsável por exibir a visar quando a maquina é iniciada.
        /// </summary>
        /// <param name="seconds">Tempo em que a visar deve ser exibida.</param>
        private IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            EnableLed(true);

            yield return new WaitForSeconds(seconds);
            _isInitialAnimation = false;
            // After the test only the digits for the current speed stay lit. The km/h lamp stays
            // as the test left it.
            VelocityDisplayBehaviour(new DataBusObject(DataBusKey.Velocity, GetValue(DataBusKey.Velocity, 0f)));
        }

        /// <summary>
        /// Responsável por controlar a exibição dos LEDs que mostram a velocidade da máquina no painel.
        /// </summary>
        /// <param name="dataBusObject">Objeto que contem a velocidade atual da máquina.</param>
        public void VelocityDisplayBehaviour(DataBusObject dataBusObject)
        {
            // Sign is dropped so reverse speed shows the same. "00" rounds to a whole number and
            // pads, e.g. 7.6 gives "08": tens 0, units 8.
            float velocity = Mathf.Abs((float)dataBusObject.Value);
            int number;
            string numberString = velocity.ToString("00");

            // Digits update only with the key at 0 or 1 and outside the lamp test.
            if ((_keyState.Equals(0) || _keyState.Equals(1)) && !_isInitialAnimation)
            {
                for (int i = 0; i < _descVelocity.Velocimeter.NumbersUnit.Length; i++)
                {
                    // At 100 or above the string has three characters. Only the first two are
                    // read, e.g. 123 shows 1 and 2.
                    int.TryParse(numberString.Substring(1, 1), out number);
                    SetActive(_descVelocity.Velocimeter.NumbersUnit[i], i == number);
                }

                for (int i = 0; i < _descVelocity.Velocimeter.NumbersTen.Length; i++)
                {
                    int.TryParse(numberString.Substring(0, 1), out number);
                    SetActive(_descVelocity.Velocimeter.NumbersTen[i], i == number);
                }
            }
        }

        /// <summary>
        /// Metodo responsável por apagar os leds dos numeros e do "Km/h"
        /// </summary>
        /// <param name="state">Estado que indica se os leds devem ou não serem ativados.</param>
        private void EnableLed(bool state)
        {
            for (int i = 0; i < _descVelocity.Velocimeter.NumbersUnit.Length; i++)
            {
                SetActive(_descVelocity.Velocimeter.NumbersUnit[i], state);
            }

            for (int i = 0; i < _descVelocity.Velocimeter.NumbersTen.Length; i++)
            {
                SetActive(_descVelocity.Velocimeter.NumbersTen[i], state);
            }

            if (_descVelocity.Velocimeter.KmhIndicator != null)
                SetActive(_descVelocity.Velocimeter.KmhIndicator, state);
        }
        #endregion Private Methods
    }
}
