/*
 * Drives the fast-mode, slow-mode and optional locked-bucket indicators from data-bus changes,
 * gated by engine and ignition-key state. Engine-running and key values come from their own bus
 * subscriptions and are cached in fields. The first key reading other than -1 starts a timed
 * coroutine that lights every indicator and then shows their real values. A key reading of -1 ends
 * that coroutine at once. While the engine is off and the key is not at 0, or while the animation
 * runs, ApplyOnPanel hides indicators instead of showing bus values.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class BHPSpecialFunctionsHandler : GenericPanelHandler
    {
        /// <summary>
        /// Fetched in InitializeComponent before the base call; InitDict, SubscribeToBus,
        /// UnsubscribeToBus and both display methods dereference it.
        /// </summary>
        private HDES_BHP_SpecialFunctions _descFunctions;
        private bool _isEngineRunning;
        /// <summary>
        /// Holds -1 until a key reading arrives, and again after the key returns to -1; leaving -1
        /// is what starts InitialAnimation.
        /// </summary>
        private int _keyState = -1;
        /// <summary>
        /// Set for the length of InitialAnimation so that ApplyOnPanel does not overwrite the
        /// forced all-on display with bus values.
        /// </summary>
        private bool _isInitialAnimation;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descFunctions = GetComponent<HDES_BHP_SpecialFunctions>();
            
            base.InitializeComponent(screen, descriptor);
            Initialized = true;
        }
        
        protected override void SubscribeToBus()
        {
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);

            databus.SubscribeOnChangeValue(DataBusKey.RabbitMode, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.TurtleMode, ApplyOnPanel);
            
            // BlockArm is optional; the same null check guards InitDict, UnsubscribeToBus and both
            // display methods, so the key is registered, subscribed and unsubscribed together or
            // not at all.
            if(_descFunctions.BlockArm != null)
                databus.SubscribeOnChangeValue(DataBusKey.LockedBucket, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            
            databus.UnsubscribeOnChangeValue(DataBusKey.RabbitMode, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.TurtleMode, ApplyOnPanel);
            
            if(_descFunctions.BlockArm != null)
                databus.UnsubscribeOnChangeValue(DataBusKey.LockedBucket, ApplyOnPanel);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            
            // Starts as if the engine were stopped and hides every indicator until bus values
            // arrive.
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.RabbitMode,     _descFunctions.FastMode);
            AddSprite(DataBusKey.TurtleMode,     _descFunctions.SlowMode);
            
            if(_descFunctions.BlockArm != null)
                AddSprite(DataBusKey.LockedBucket, _descFunctions.BlockArm);
        }
        
        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            // Reduces to engine running or key at 0, with no animation playing. Engine off with
            // key 0 passes to the base; engine off with key 1 hides the images; any state during
            // the animation hides them.
            if ((_isEngineRunning || _keyState == 0 || (!_isEngineRunning && _keyState == 0)) && !_isInitialAnimation)
            {
                base.ApplyOnPanel(dataBusObject);
            }
            else
            {
                // Hides every image registered under the changed key, so a disallowed update turns
                // the indicator off rather than leaving a stale image.
                foreach (var image in sprites[dataBusObject.Id])
                {
                    SetActive(image, false);
                }
            }
        }

        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            // Only a change away from -1 starts the animation; later changes between non -1 values
            // just update _keyState.
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
    
                if (_keyState != -1)
                {
                    // Started by name so that StopCoroutine with the same name can cancel it when
                    // the key returns to -1.
                    StartCoroutine(nameof(InitialAnimation), InitialAnimationSeconds);
                }
            }
            else
            {
                if (_keyState != -1)
                {
                    _keyState = (int)dataBusObject.Value;
    
                    if (_keyState == -1)
                    {
                        // The key went back to -1, possibly mid-animation: indicators are hidden,
                        // the pending coroutine is cancelled and the flag cleared, so the next non
                        // -1 reading replays the animation.
                        ForceDisplayIndicators(false);
                        StopCoroutine(nameof(InitialAnimation));
                        _isInitialAnimation = false;
                    }
                }
            }
        }
        
        /// <summary>
        /// Lights every indicator for the given seconds, then shows each one from its bus value
        /// through DisplayIndicators, passing false.
        /// </summary>
        private IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            ForceDisplayIndicators(true);
            
            yield return new WaitForSeconds(seconds);
            
            DisplayIndicators(false);
            _isInitialAnimation = false;
        }

        protected override void DisplayIndicators(bool state)
        {
            // Each indicator follows its own bus key, read through GetValue<bool> with state
            // passed in.
            SetActive(_descFunctions.FastMode ,  GetValue<bool>(DataBusKey.RabbitMode,     state));
            SetActive(_descFunctions.SlowMode ,  GetValue<bool>(DataBusKey.TurtleMode,     state));
            
            if(_descFunctions.BlockArm != null)
                SetActive(_descFunctions.BlockArm,  GetValue<bool>(DataBusKey.LockedBucket,  state));
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            SetActive(_descFunctions.FastMode , state);
            SetActive(_descFunctions.SlowMode , state);
            
            if(_descFunctions.BlockArm != null)
                SetActive(_descFunctions.BlockArm, state);
        }

        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            // Unboxing cast: a bus value that is not a bool throws InvalidCastException.
            _isEngineRunning = (bool)dataBusObject.Value;
        }
    }
}
