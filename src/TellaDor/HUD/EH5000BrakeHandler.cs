/*
 * Drives the parking brake and load-dump brake icons. The steady icons follow HandBrake and
 * LoadDumpBrake, and are suppressed while BlockedBrake is true. BrakeWarning runs a single
 * blinking coroutine when brakes are blocked, or when the gearbox is blocked with throttle above
 * 0.1, and stops it when neither holds. Ignition key changes follow the same -1 pattern as the
 * other panels: an initial animation lights both icons for a while before the real state is shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class EH5000BrakeHandler : GenericPanelHandler
    {
        private HDES_EH5000_Brakes _descBrakes;

        private int _keyState = -1;
        protected bool _isEngineRunning;
        private bool _isInitialAnimation;
        /// <summary>
        /// Created once in InitializeComponent and reused for every start. A restart resumes the
        /// same iterator, so the blink phase continues from where it was stopped.
        /// </summary>
        private System.Collections.IEnumerator brakesCoroutine;
        /// <summary>
        /// Guards StartCoroutine so the shared iterator is never running twice at once.
        /// </summary>
        private bool _brakesCoroutineRunning;

        private bool _areBrakesBlocked;
        private bool _isGearboxBlocked;
        private float _throttle;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descBrakes = GetComponent<HDES_EH5000_Brakes>();
            brakesCoroutine = BrakeWarningCoroutine();
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();

            databus.SubscribeOnChangeValue(DataBusKey.HandBrake, HandBrakeUpdate);
            databus.SubscribeOnChangeValue(DataBusKey.LoadDumpBrake, DumpLoadBrakeUpdate);
            databus.SubscribeOnChangeValue(DataBusKey.BlockedBrake, BlockedBrake);
            databus.SubscribeOnChangeValue(DataBusKey.IsGearboxBlocked, BlockedGearbox);
            databus.SubscribeOnChangeValue(DataBusKey.GasPedal, Throttle);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();

            databus.UnsubscribeOnChangeValue(DataBusKey.HandBrake, HandBrakeUpdate);
            databus.UnsubscribeOnChangeValue(DataBusKey.LoadDumpBrake, DumpLoadBrakeUpdate);
            databus.UnsubscribeOnChangeValue(DataBusKey.BlockedBrake, BlockedBrake);
            databus.UnsubscribeOnChangeValue(DataBusKey.IsGearboxBlocked, BlockedGearbox);
            databus.UnsubscribeOnChangeValue(DataBusKey.GasPedal, Throttle);
        }

        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (!(_keyState == -1))
                {
                    StartCoroutine("InitialAnimation", InitialAnimationSeconds);
                }
            }
            else if (!(_keyState == -1))
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState == -1)
                {
                    ForceDisplayIndicators(false);
                    StopCoroutine("InitialAnimation");
                    _isInitialAnimation = false;
                }
            }
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            ForceDisplayIndicators(false);
        }

        #region Getters and Setters

        private void HandBrakeUpdate(DataBusObject dataBusObject)
        {
            if (_keyState != -1 && !_isInitialAnimation)
            {
                // The icon is lit only when the hand brake is on and BlockedBrake reads false,
                // with false as the fallback when missing.
                SetActive(_descBrakes.ParkingBrake, (bool)dataBusObject.Value && !GetValue(DataBusKey.BlockedBrake, false));
            }
        }

        private void BlockedBrake(DataBusObject dataBusObject)
        {
            _areBrakesBlocked = (bool)dataBusObject.Value;
            BrakeWarning();
        }

        private void BlockedGearbox(DataBusObject dataBusObject)
        {
            _isGearboxBlocked = (bool)dataBusObject.Value;
            BrakeWarning();
        }

        private void Throttle(DataBusObject dataBusObject)
        {
            _throttle = (float)dataBusObject.Value;
            BrakeWarning();
        }

        private void DumpLoadBrakeUpdate(DataBusObject dataBusObject)
        {
            if (_keyState != -1 && !_isInitialAnimation)
            {
                SetActive(_descBrakes.LoadDumpBrake, (bool)dataBusObject.Value && !GetValue(DataBusKey.BlockedBrake, false));
            }
        }
        #endregion

        #region Brake Warning

        private void BrakeWarning()
        {
            // The stop condition below is the exact negation of the start condition. Example: with
            // the gearbox blocked and brakes free, throttle 0.2 starts the blink, and dropping to
            // 0.1 stops it.
            if ((_areBrakesBlocked || (_isGearboxBlocked && _throttle > 0.1f)) && !_brakesCoroutineRunning)
            {
                _brakesCoroutineRunning = true;
                StartCoroutine(brakesCoroutine);
            }
            else
            if (!_areBrakesBlocked && (!_isGearboxBlocked || _throttle <= 0.1f) && _brakesCoroutineRunning)
            {
                _brakesCoroutineRunning = false;
                StopCoroutine(brakesCoroutine);
                // Restores the steady icons from the current brake values once blinking ends.
                SetActive(_descBrakes.ParkingBrake, GetValue(DataBusKey.HandBrake, false));
                SetActive(_descBrakes.LoadDumpBrake, GetValue(DataBusKey.LoadDumpBrake, false));
            }
        }

        System.Collections.IEnumerator BrakeWarningCoroutine()
        {
            var lastStatus = false;
            while (true)
            {
                // While the key is at -1 or the animation runs, the loop keeps waiting without
                // touching the icons.
                if (_keyState != -1 && !_isInitialAnimation)
                {
                    // Each icon alternates every 0.3 s, but only for brakes that are engaged.
                    // Brakes that are not engaged stay dark.
                    SetActive(_descBrakes.ParkingBrake, lastStatus && GetValue(DataBusKey.HandBrake, false));
                    SetActive(_descBrakes.LoadDumpBrake, lastStatus && GetValue(DataBusKey.LoadDumpBrake, false));
                    lastStatus = !lastStatus;
                }
                yield return new WaitForSeconds(0.3f);
            }
        }
        #endregion

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            // Ignored while the key is at -1 or the initial animation runs. Each image for the key
            // takes the value cast to bool.
            if (_keyState != -1 && !_isInitialAnimation)
            {
                foreach (Image img in sprites[dataBusObject.Id])
                {
                    SetActive(img, (bool)dataBusObject.Value);

                }
            }
        }

        /// <summary>
        /// state is passed as the fallback for every read, including BlockedBrake.
        /// </summary>
        protected override void DisplayIndicators(bool state)
        {
            SetActive(_descBrakes.ParkingBrake, GetValue(DataBusKey.HandBrake, state) && !GetValue(DataBusKey.BlockedBrake, state));
            SetActive(_descBrakes.LoadDumpBrake, GetValue(DataBusKey.LoadDumpBrake, state) && !GetValue(DataBusKey.BlockedBrake, state));
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            SetActive(_descBrakes.ParkingBrake, state);
            SetActive(_descBrakes.LoadDumpBrake, state);
        }

        #region Indicators animation

        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (!(_keyState == -1))
                {
                    StartCoroutine("InitialAnimation", InitialAnimationSeconds);
                }
            }
            else
            if (!(_keyState == -1))
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState == -1)
                {
                    ForceDisplayIndicators(false);
                    StopCoroutine("InitialAnimation");
                    _isInitialAnimation = false;
                }
            }
        }
        /// <summary>
        /// The flag makes brake handlers and the blink coroutine ignore updates while both icons
        /// are forced on. After the wait, the real state is shown.
        /// </summary>
        System.Collections.IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            ForceDisplayIndicators(true);
            yield return new WaitForSeconds(seconds);

            DisplayIndicators(false);
            _isInitialAnimation = false;
        }
        #endregion

        #region Engine status
        protected virtual void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        #endregion
    }
}
