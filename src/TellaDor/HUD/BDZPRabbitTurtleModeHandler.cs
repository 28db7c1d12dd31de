/*
 * Drives the fast and slow idle-mode indicator images from bus values and writes the chosen mode
 * back to the bus. Each IdleControl change is compared with switchModeRatio, which comes from the
 * HDES_BDZP_RabbitTurtleMode component, to decide which image shows and whether RabbitMode or
 * TurtleMode is set. When IgnitionKey moves away from -1, both images light for
 * InitialAnimationSeconds and then the real mode is shown. Setting the key back to -1 hides both
 * images. EngineRunning only updates a flag that gates mode changes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class BDZPRabbitTurtleModeHandler : GenericPanelHandler
    {
        /// <summary>
        /// Threshold on the IdleControl value: values at or above it mean fast mode, and values
        /// below it mean slow mode.
        /// </summary>
        float switchModeRatio;
        /// <summary>
        /// Last IgnitionKey value. -1 is the key-off state and also the starting value, so the
        /// first value other than -1 starts the animation.
        /// </summary>
        int _keyState = -1;
        HDES_BDZP_RabbitTurtleMode _descFunctions;
        bool _isEngineRunning;
        /// <summary>
        /// True while InitialAnimation runs, so that mode updates cannot overwrite the images it
        /// has lit.
        /// </summary>
        bool _isInitialAnimation;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descFunctions = GetComponent<HDES_BDZP_RabbitTurtleMode>();
            switchModeRatio = _descFunctions.switchModeRatio;

            base.InitializeComponent(screen, descriptor);
        }

        protected override void SubscribeToBus()
        {
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.IdleControl, SwitchRabbitTurtleMode);
        }

        protected override void UnsubscribeToBus()
        {
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.IdleControl, SwitchRabbitTurtleMode);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        void SwitchRabbitTurtleMode(DataBusObject dataBusObject)
        {
            // The condition reduces to engine running or key at 0. With switchModeRatio 0.5 and a
            // value of 0.5, the >= tests pick fast mode, so RabbitMode is written true and
            // TurtleMode false.
            if ((_isEngineRunning || (_keyState == 0 && !_isEngineRunning))
                && !_isInitialAnimation)
            {
                float value = (float)dataBusObject.Value;
                SetActive(_descFunctions.FastMode, (value >= switchModeRatio));
                SetActive(_descFunctions.SlowMode, (value < switchModeRatio));
                databus.Write(DataBusKey.RabbitMode, (value >= switchModeRatio));
                databus.Write(DataBusKey.TurtleMode, (value < switchModeRatio));
            }
        }

        void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            // Only the move from -1 to another value starts the animation; later values other than
            // -1 just update _keyState.
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState != -1)
                {
                    StartCoroutine("InitialAnimation", InitialAnimationSeconds);
                }
            }
                
            else if (_keyState != -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState == -1)
                {
                    ForceDisplayIndicators(false);
                    // StopCoroutine by name matches the coroutine started by that name. The flag
                    // is cleared here because a stopped coroutine never reaches its own last line.
                    StopCoroutine("InitialAnimation");
                    _isInitialAnimation = false;
                }   
            }
        }

        #region Indicator Coroutines
        IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            ForceDisplayIndicators(true);
            yield return new WaitForSeconds(seconds);
            // After the all-on phase, shows the image that matches the IdleControl value currently
            // on the bus.
            DisplayIndicators(false);
            _isInitialAnimation = false;
        }
        #endregion

        #region Indicator Methods
        void DisplayIndicators(bool state)
        {
            // This represent switches position
            SetActive(_descFunctions.FastMode, (databus.Read<float>(DataBusKey.IdleControl) >= switchModeRatio));
            SetActive(_descFunctions.SlowMode, (databus.Read<float>(DataBusKey.IdleControl) < switchModeRatio));
        }

        void ForceDisplayIndicators(bool state)
        {
            SetActive(_descFunctions.FastMode, state);
            SetActive(_descFunctions.SlowMode, state);
        }

        void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }
        #endregion
    }
}
