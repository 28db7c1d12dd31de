/*
 * Shows the cargo-load and unloaded-sand tonnage texts for the EH5000 panel. On an ignition key
 * change, ForceDisplayIndicators fills the texts with test patterns and shows every element for
 * InitialAnimationSeconds. DisplayIndicators then writes real text and leaves the elements
 * visible. When the key returns to -1, everything is hidden. Cargo and sand updates rewrite their
 * texts whenever the bus value changes, regardless of key state.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using UnityEngine;

namespace TellaDor.HUD
{

    ///<sumary>
    /// handle load and unloaded tonnage info and animations
    ///</sumary>
    public class EH5000LoadHandler : GenericPanelHandler
    {
        #region PRIVATE FIELDS
        private HDES_EH5000_Load _descLoad;

        private bool _isEngineRunning = false;
        private bool _isInitialAnimation;

        #endregion

        #region MONOBEHAVIOURS

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descLoad = GetComponent<HDES_EH5000_Load>();
            base.InitializeComponent(screen, descriptor);
        }

        #endregion

        protected override void InitDict()
        {
            base.InitDict();
        }

        int _keyState = -1;
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.SubscribeOnChangeValue(DataBusKey.CargoInVehicle, LoadUpdateOnPanel);
            databus.SubscribeOnChangeValue(DataBusKey.SandUnloadedOnGround, SandUnlodadedUpdateOnPanel);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
            databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
            databus.UnsubscribeOnChangeValue(DataBusKey.CargoInVehicle, LoadUpdateOnPanel);
            databus.UnsubscribeOnChangeValue(DataBusKey.SandUnloadedOnGround, SandUnlodadedUpdateOnPanel);
        }

        protected override void SetInitialValues()
        {
            base.SetInitialValues();
            // Starts hidden until the ignition key leaves -1.
            ForceDisplayIndicators(false);
        }

        void DisplayIndicators(bool state = true)
        {
            // Rebuilds the load text from the current CargoInVehicle value through the same path
            // as a bus change, and restarts the unloaded counter at "0".
            if (_descLoad.load != null) LoadUpdateOnPanel(new DataBusObject(DataBusKey.CargoInVehicle, GetValue<float>(DataBusKey.CargoInVehicle,0f)));
            if (_descLoad.unloadedTon != null) _descLoad.unloadedTon.text = "0";
        }

        void ForceDisplayIndicators(bool state = false)
        {
            if (_descLoad.truckLoadingIcon != null)SetActive(_descLoad.truckLoadingIcon, state);
            
            // Test pattern text shown during the startup animation, replaced by DisplayIndicators
            // when the animation ends.
            if (_descLoad.load != null) _descLoad.load.text = "888";
            SetActive(_descLoad.load, state);
            if (_descLoad.tonsSymbol != null) SetActive(_descLoad.tonsSymbol, state);
            if (_descLoad.loadIcon != null) SetActive(_descLoad.loadIcon, state);
            
            if (_descLoad.unloadedTon != null) _descLoad.unloadedTon.text = "8.888";
            SetActive(_descLoad.unloadedTon, state);
            if (_descLoad.tSymbol != null) SetActive(_descLoad.tSymbol, state);
        }

        /// <summary>
        /// Only the first move of the key away from -1 starts the animation, and only a return to
        /// -1 hides the elements and resets the state.
        /// </summary>
        private void IndicatorsAnimation(DataBusObject dataBusObject)
        {
            if (_keyState == -1)
            {
                _keyState = (int)dataBusObject.Value;
                if (_keyState != -1)
                {
                    // Started by name so that StopCoroutine with the same string can cancel it
                    // when the key returns to -1.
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
            _isInitialAnimation = false;
            // Changes text only, so the elements made visible by ForceDisplayIndicators(true) stay
            // visible.
            DisplayIndicators(false);
        }
        private void IsEngineRunning(DataBusObject dataBusObject)
        {
            _isEngineRunning = (bool)dataBusObject.Value;
        }

        void LoadUpdateOnPanel(DataBusObject dataBusObject)
        {
            // Scales by 0.001 and floors. For example, 23750 becomes 23.75 and is shown as "23".
            _descLoad.load.text = Mathf.FloorToInt((float)dataBusObject.Value * 0.001f).ToString();
        }

        void SandUnlodadedUpdateOnPanel(DataBusObject dataBusObject)
        {
            // wholePart is the floor of the value, so 12.345 gives 12.
            int wholePart = Mathf.FloorToInt((float)dataBusObject.Value) != 0 ? Mathf.FloorToInt((float)dataBusObject.Value) : 0;
            string wholeText = wholePart.ToString();
            string fullText = ((float)dataBusObject.Value).ToString();
            char decimalChar =  '\0';
            char firstDecimal =  '\0';
            char secondDecimal =  '\0';
            char thirdDecimal =  '\0';
            int index = 0;
            // Three characters is the shortest text that can have a decimal part, such as "1.5".
            if (fullText.Length >= 3)
            {
                // Reads the decimal separator of the current culture plus up to the next three
                // characters, when there is a decimal part.
                index = fullText.IndexOfAny(new[] { ',', '.' });
                if (index >= 0 && index + 1 < fullText.Length)
                {
                    decimalChar = fullText[index];
                    firstDecimal = fullText[index + 1];
                    if (index + 2 < fullText.Length) secondDecimal = fullText[index + 2];
                    if (index + 3 < fullText.Length) thirdDecimal = fullText[index + 3];
                }
            }
            else index = 0;
            // Unset positions stay as '\0' characters in the built string, but only the whole
            // part, the separator and the first decimal are ever shown.
            fullText = $"{wholeText}{decimalChar}{firstDecimal}{secondDecimal}{thirdDecimal}";
            bool validDecimals = firstDecimal != '\0' && (float)dataBusObject.Value >= 0.1f;
            // Truncates to one decimal without rounding: 12.345 shows "12.3" and 2.99 shows "2.9".
            // Values below 0.1, such as 0.05, show only "0".
            _descLoad.unloadedTon.text = validDecimals ? fullText.Substring(0, wholeText.Length + 2) : wholeText;
        }
    }
}
