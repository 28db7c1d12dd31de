/*
 * Shows handbrake, preheating and seat-belt lamps on a panel. Handbrake and preheating are
 * optional images that follow their bus keys through ApplyOnPanel. The belt lamp follows input
 * action 32 from the injected IInputService and is lit while that button is not pressed. The
 * ignition key starts and cancels a startup sequence that lights every lamp and then redraws
 * current values. Lamps stay dark unless the engine is running or the key is 0, and also while the
 * startup sequence runs.
 */
using System.Collections;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor.HUD
{
    public class MSPBeltHandbrakePreheatingHandler : GenericPanelHandler
    {
        #region Injects
        /// <summary>
        /// Injected by Zenject. Initialization, SubscribeToBus, UnsubscribeToBus and BeltEvent all
        /// use it.
        /// </summary>
        [Inject]
        private IInputService inputService;
        #endregion Injects

        #region Private Fields
        private HDES_MSP_BeltHandbrakePreheating _descBeltHandbrakePreheating;
        /// <summary>
        /// -1 is the sentinel OnIgnitionKey uses to detect the key leaving or returning to -1.
        /// </summary>
        private int _keyState = -1;
        protected bool _isEngineRunning;
        /// <summary>
        /// True while InitialAnimation holds every lamp on. ApplyOnPanel and BeltEvent treat it as
        /// a reason to hide lamps.
        /// </summary>
        private bool _isInitialAnimation;

        //Variavel boleana usada para para capturar o estado do sintoma do cinto quando a OSC iniciar antes do Reinput.
        private bool initialStateBelt;
        #endregion Private Fields

        #region Consts
        /// <summary>
        /// Input action id for the belt button, used for the reads and both button subscriptions.
        /// </summary>
        const int actionBelt = 32;
        #endregion Consts


        #region Initialization
        /// <summary>
        /// Metodo que inicializa as variaveis, esse metodo so sera processado apos o ISS ser concluido
        /// </summary>
        [Inject]
        void Initialization()
        {
            // If the service is not ready yet, the belt state is read in the OnServiceReady
            // callback; otherwise it is read at once.
            if (!inputService.IsServiceReady)
            {
                inputService.OnServiceReady += delegate (IService service)
                {
                    // An unpressed belt button gives true, meaning the belt lamp should be lit.
                    initialStateBelt = !inputService.GetButton(actionBelt);
                };
            }
            else
                initialStateBelt = !inputService.GetButton(actionBelt);
        }
        #endregion Initialization


        #region Public Methods

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descBeltHandbrakePreheating = GetComponent<HDES_MSP_BeltHandbrakePreheating>();

            base.InitializeComponent(screen, descriptor);

            Initialized = true;
        }

        #endregion Public Methods

        #region Protected Methods

        protected override void InitDict()
        {
            base.InitDict();
            // Only existing images are registered, matching the null checks in SubscribeToBus,
            // DisplayIndicators and ForceDisplayIndicators.
            if( _descBeltHandbrakePreheating.Handbrake != null)
                AddSprite(DataBusKey.HandBrake, _descBeltHandbrakePreheating.Handbrake);

            if( _descBeltHandbrakePreheating.Preheating != null  )
                AddSprite(DataBusKey.MotorPreheating, _descBeltHandbrakePreheating.Preheating);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();

            if (_descBeltHandbrakePreheating.Handbrake != null)
                databus.SubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);

            if( _descBeltHandbrakePreheating.Preheating != null )
                databus.SubscribeOnChangeValue(DataBusKey.MotorPreheating, ApplyOnPanel);

            // Press and release both go to BeltEvent, which reads the button state itself, so one
            // handler covers both edges.
            inputService.SubscribeButtonPressed(BeltEvent, actionBelt);
            inputService.SubscribeButtonReleased(BeltEvent, actionBelt);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();

            if (_descBeltHandbrakePreheating.Handbrake != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.HandBrake, ApplyOnPanel);

            if (_descBeltHandbrakePreheating.Preheating != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.MotorPreheating, ApplyOnPanel);

            inputService.UnsubscribeButtonPressed(BeltEvent, actionBelt);
            inputService.UnsubscribeButtonReleased(BeltEvent, actionBelt);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // Starts with every lamp hidden until the key moves away from -1.
            ForceDisplayIndicators(false);
        }

        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
            // The first value other than -1 starts the sequence. A return to -1 blanks the panel,
            // stops the coroutine and clears _isInitialAnimation, because the stopped coroutine
            // never reaches its own reset.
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

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            // && binds tighter than ||, so this passes with the engine running or the key at 0,
            // but not during the startup sequence. Updates arriving in that window hide the lamp
            // until DisplayIndicators redraws it.
            if ((_isEngineRunning || _keyState.Equals(0) && !_isEngineRunning) && !_isInitialAnimation)
            {
                base.ApplyOnPanel(dataBusObject);
            }
            else
            {
                // Hides every image registered for this key, since the panel must stay dark in
                // this state.
                foreach (var image in sprites[dataBusObject.Id])
                {
                    SetActive(image, false);
                }
            }
        }

        protected override void DisplayIndicators(bool state)
        {

            // Optional lamps take their bus values, with state as the innermost default.
            if (_descBeltHandbrakePreheating.Handbrake != null)
                SetActive(_descBeltHandbrakePreheating.Handbrake, GetValue(DataBusKey.HandBrake, GetValue(DataBusKey.HandBrake, state)));

            if( _descBeltHandbrakePreheating.Preheating != null )
                SetActive(_descBeltHandbrakePreheating.Preheating, GetValue(DataBusKey.MotorPreheating, GetValue(DataBusKey.MotorPreheating, state)));

            // The belt has no bus key, so it uses the state last saved by Initialization or
            // BeltEvent.
            SetActive(_descBeltHandbrakePreheating.Belt, initialStateBelt);
        }
        protected override void ForceDisplayIndicators(bool state)
        {

            if (_descBeltHandbrakePreheating.Handbrake != null)
                SetActive(_descBeltHandbrakePreheating.Handbrake, state);

            // The belt image has no null check, unlike the two optional lamps, so the descriptor
            // must provide it.
            SetActive(_descBeltHandbrakePreheating.Belt, state);

            if( _descBeltHandbrakePreheating.Preheating != null )
                SetActive(_descBeltHandbrakePreheating.Preheating, state);

        }
        #endregion Protected Methods

        #region Private Methods
        /// <summary>
        /// The belt state is saved even when the gate below hides the lamp, so the redraw after the
        /// startup sequence shows the current belt state.
        /// </summary>
        private void BeltEvent(InputEventData inputEventData)
        {
            //Inicializa a variavel caso o ISS termine antes do OSC
            initialStateBelt = !inputService.GetButton(inputEventData.GetActionId());

            // Same gate as ApplyOnPanel. For example, key 1 with the engine stopped leaves the
            // belt lamp off whatever the button reads.
            if ((_isEngineRunning || _keyState.Equals(0) && !_isEngineRunning) && !_isInitialAnimation)
                SetActive(_descBeltHandbrakePreheating.Belt, !inputService.GetButton(inputEventData.GetActionId()));
            else
                SetActive(_descBeltHandbrakePreheating.Belt, false);

        }
        private IEnumerator InitialAnimation(float seconds)
        {
            // The flag is set before lamps are forced on, so bus and belt updates during the wait
            // cannot switch them off early.
            _isInitialAnimation = true;
            ForceDisplayIndicators(true);
            yield return new WaitForSeconds(seconds);
            // The redraw happens before the flag is cleared. DisplayIndicators does not read the
            // flag, so the order does not change what it draws.
            DisplayIndicators(false);
            _isInitialAnimation = false;
        }
        #endregion Private Methods
    }
}
