/*
 * Shows the battery-failure and engine-oil-pressure warning images from bus values, but only while
 * the ignition key is on and the start-up sequence has finished. InitDict links each bus key to
 * its image so that the inherited ApplyOnPanel can switch it. The override here hides those images
 * instead whenever the key is at -1 or the animation is running. When IgnitionKey moves away from
 * -1, both images light for InitialAnimationSeconds and then show their bus values; moving back to
 * -1 hides them and stops the sequence.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class BHPFailuresHandler : GenericPanelHandler
    {
        /// <summary>
        /// -1 means key off and is the starting value.
        /// </summary>
        int _keyState = -1;
        HDES_BHP_Failures _descFailures;
        bool _isEngineRunning;
        bool _isInitialAnimation;

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descFailures = GetComponent<HDES_BHP_Failures>();
            base.InitializeComponent(screen, descriptor);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.BatteryFailure, ApplyOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.MotorOilPressure, ApplyOnPanel);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            IsEngineRunning(new DataBusObject(DataBusKey.EngineRunning, false));
            ForceDisplayIndicators(false);
        }

        /// <summary>
        /// These keys must match the ones ApplyOnPanel is subscribed to, because the override
        /// indexes sprites by the incoming id. Both subscribed keys are added here.
        /// </summary>
        protected override void InitDict()
        {
            base.InitDict();
            AddSprite(DataBusKey.BatteryFailure, _descFailures.Battery);
            AddSprite(DataBusKey.MotorOilPressure, _descFailures.EngineOilPressureWarning);
        }

        protected override void ApplyOnPanel(DataBusObject dataBusObject)
        {
            // Outside the active state, every image registered for the key is forced off. A
            // failure reported while the key is off or during the start-up sequence therefore
            // stays hidden until DisplayIndicators or a later change shows it.
            if (_keyState != -1 && !_isInitialAnimation)
            {
                base.ApplyOnPanel(dataBusObject);
            }
            else
                foreach (Image image in sprites[dataBusObject.Id])
                    SetActive(image, false);
        }

        void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState != -1)
                {
                    // Started by name so that StopCoroutine("InitialAnimation") below can stop it.
                    StartCoroutine("InitialAnimation", InitialAnimationSeconds);
                }
            }

            else if (_keyState != -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState == -1)
                {
                    ForceDisplayIndicators(false);
                    StopCoroutine("InitialAnimation");
                    // Cleared here because stopping the coroutine skips its last line.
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
            // Passes false to GetValue for both keys. Once the flag is cleared, later changes go
            // through base.ApplyOnPanel.
            DisplayIndicators(false);
            _isInitialAnimation = false;
        }
        #endregion

        #region Indicator Methods
        void DisplayIndicators(bool state)
        {
            SetActive(_descFailures.Battery, this.GetValue(DataBusKey.BatteryFailure, state));
            SetActive(_descFailures.EngineOilPressureWarning, this.GetValue(DataBusKey.MotorOilPressure, state));
        }

        void ForceDisplayIndicators(bool state)
        {
            SetActive(_descFailures.Battery, state);
            SetActive(_descFailures.EngineOilPressureWarning, state);
        }

        void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }
        #endregion
    }
}
