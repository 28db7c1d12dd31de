/*
 * Shows or hides the grill-drying icon from the GrillsDrying bus value, gated by the ignition key
 * state and a startup animation. The handler reads the current value once when initialized and
 * then follows changes through UpdateIconInPanel. When the ignition key leaves -1,
 * InitialAnimation lights the icon for InitialAnimationSeconds and then applies the last stored
 * drying state. When the key returns to -1, the icon is hidden and the animation is stopped. While
 * the animation runs, bus changes are stored but not drawn.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using UnityEngine;
using VehiclePhysics;

namespace TellaDor.HUD
{

    ///<sumary>
    /// handle grill drying icon info and animations
    ///</sumary>
    public class EH5000GrillDryHandler : GenericPanelHandler
    {
        #region PRIVATE FIELDS

        protected HDES_EH5000_GrillDry _descGrillDry;

        private bool _isEngineRunning = false;
        private bool _isInitialAnimation;
        private bool _isGrillDrying = false;

        #endregion

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descGrillDry = GetComponent<HDES_EH5000_GrillDry>();
            base.InitializeComponent(screen, descriptor);
            _isGrillDrying = (bool)new DataBusObject(DataBusKey.GrillsDrying, GetValue(DataBusKey.GrillsDrying,false)).Value;
            ForceDisplayIndicators(false);
            Initialized = true;
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.GrillsDrying,UpdateIconInPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.GrillsDrying,UpdateIconInPanel);
        }

        /// <summary>
        /// -1 is the resting value. Only the first move to another value starts the startup
        /// animation, and only a return to -1 resets it.
        /// </summary>
        int _keyState = -1;
        protected override void OnEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        protected override void OnIgnitionKey(DataBusObject dataBusObject)
        {
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState != -1)
                {
                    // The coroutine is started by name so that StopCoroutine with the same string
                    // can cancel it. Renaming the method breaks both calls.
                    StartCoroutine("InitialAnimation", InitialAnimationSeconds);
                }
            }
            else
            {
                if(_keyState != -1)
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
        }

        protected override void DisplayIndicators(bool state)
        {
            SetActive(_descGrillDry.GrillDry, state);
        }
        protected override void ForceDisplayIndicators(bool state)
        {
            SetActive(_descGrillDry.GrillDry, state);
        }

        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState != -1)
                {
                    StartCoroutine("InitialAnimation", InitialAnimationSeconds);
                }
            }
            else
            {
                if(_keyState != -1)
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
        }

        private IEnumerator InitialAnimation(float seconds)
        {
            _isInitialAnimation = true;
            ForceDisplayIndicators(true);
            yield return new WaitForSeconds(seconds);
            DisplayIndicators(false);
            _isInitialAnimation = false;
            // Applies the drying state received while the animation blocked UpdateIconInPanel, so
            // a change made during the animation is not lost.
            SetActive(_descGrillDry.GrillDry, _isGrillDrying);
        }
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        private void UpdateIconInPanel(DataBusObject dataBusObject)
        {
            _isGrillDrying = (bool)dataBusObject.Value;
            // Reduces to: engine running, or key state exactly 0. For example, with key 1 and the
            // engine off the value is stored but the icon is left as it is.
            if ((_isEngineRunning || (_keyState == 0 && !_isEngineRunning)) && !_isInitialAnimation)
            {
                SetActive(_descGrillDry.GrillDry, _isGrillDrying);
            }
        }
    }
}
