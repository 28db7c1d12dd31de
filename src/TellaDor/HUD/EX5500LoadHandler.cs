/*
 * Shows the bucket fill percentage and the tonnage unloaded onto the dumper, taken from two bus
 * values. Its key handler works like the failures panel's. Leaving -1 starts InitialAnimation,
 * which shows filler text for InitialAnimationSeconds and then the real values. Returning to -1
 * hides everything. The two value handlers stay subscribed and rewrite their text on each change.
 * SandUnlodadedUpdateOnPanel formats the tonnage to at most one decimal.
 */
using TellaDor.HUD;
using TellaDor.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.HUD
{
public class EX5500LoadHandler : GenericPanelHandler
{
    private HDES_EX5500_Load _descLoad;
    private bool _isEngineRunning;
    private int _keyState = -1;
    private bool _isInitialAnimation;

    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
    {
        _descLoad = GetComponent<HDES_EX5500_Load>();
        base.InitializeComponent(screen, descriptor);
    }

    protected override void InitDict()
    {
        base.InitDict();
    }

    protected override void SubscribeToBus()
    {
        base.SubscribeToBus();
        // These handlers are subscribed here directly. UnsubscribeToBus removes the same four
        // handlers.
        databus.SubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
        databus.SubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
        
        databus.SubscribeOnChangeValue(DataBusKey.CargoFillRate, FillRateUpdateOnPanel);
        databus.SubscribeOnChangeValue(DataBusKey.SandUnloadedOnGround, SandUnlodadedUpdateOnPanel);
    }

    protected override void UnsubscribeToBus()
    {
        base.UnsubscribeToBus();
        databus.UnsubscribeOnChangeValue(DataBusKey.IgnitionKey, IndicatorsAnimation);
        databus.UnsubscribeOnChangeValue(DataBusKey.EngineRunning, IsEngineRunning);
        
        databus.UnsubscribeOnChangeValue(DataBusKey.CargoFillRate, FillRateUpdateOnPanel);
        databus.UnsubscribeOnChangeValue(DataBusKey.SandUnloadedOnGround, SandUnlodadedUpdateOnPanel);
    }

    protected override void SetInitialValues()
    {
        base.SetInitialValues();
        ForceDisplayIndicators(false);
    }

    /// <summary>
    /// Reads the current bus values, defaulting to 0, and passes them through the same handlers
    /// that take live updates.
    /// </summary>
    private void DisplayIndicators(bool state)
    {
        if( _descLoad.fillRate != null) FillRateUpdateOnPanel(new DataBusObject(DataBusKey.CargoFillRate, this.GetValue<float>(DataBusKey.CargoFillRate, 0.0f)));
        if( _descLoad.unloadedTonOnDumper != null) SandUnlodadedUpdateOnPanel(new DataBusObject(DataBusKey.SandUnloadedOnGround, this.GetValue<float>(DataBusKey.SandUnloadedOnGround, 0.0f)));
    }

    /// <summary>
    /// Writes the filler texts 888 and 8.888 before setting visibility, so the animation shows
    /// those instead of stale numbers.
    /// </summary>
    private void ForceDisplayIndicators(bool state)
    {
        if (_descLoad.bucketIcon != null) SetActive(_descLoad.bucketIcon, state);
        if (_descLoad.fillRate != null) _descLoad.fillRate.text = "888";
        SetActive(_descLoad.fillRate, state);
        if (_descLoad.percentajeSymbol != null) SetActive(_descLoad.percentajeSymbol, state);
        
        if ( _descLoad.loadOnDumperIcon != null) SetActive(_descLoad.loadOnDumperIcon, state);
        if ( _descLoad.unloadedTonOnDumper != null) _descLoad.unloadedTonOnDumper.text = "8.888";
        SetActive(_descLoad.unloadedTonOnDumper, state);
        if ( _descLoad.tSymbol != null) SetActive(_descLoad.tSymbol, state);
    }

    /// <summary>
    /// Same transitions as the failures panel's key handler. A change between two values other than
    /// -1 does nothing here.
    /// </summary>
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
        else if (_keyState != -1)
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
    /// Raises the flag, shows the filler content, waits, then clears the flag and shows the real
    /// values. Stopping it from IndicatorsAnimation skips the final call.
    /// </summary>
    private IEnumerator InitialAnimation(float seconds)
    {
        _isInitialAnimation = true;

        ForceDisplayIndicators(true);

        yield return new WaitForSeconds(seconds);

        _isInitialAnimation = false;

        DisplayIndicators(false);

    }

    private void IsEngineRunning(DataBusObject dataBusObject)
    {
        _isEngineRunning = (bool)dataBusObject.Value;
    }

    private void FillRateUpdateOnPanel(DataBusObject dataBusObject)
    {
        // Rounds down to a whole percentage: 0.456 shows 45, and 1.0 shows 100.
        _descLoad.fillRate.text = (Mathf.FloorToInt((float)dataBusObject.Value * 100.0f)).ToString();
    }

    private void SandUnlodadedUpdateOnPanel(DataBusObject dataBusObject)
    {
        // Whole tonnes, rounded down; for example, 2.75 gives 2.
        int value = (Mathf.FloorToInt((float)dataBusObject.Value) != 0)? (Mathf.FloorToInt((float)dataBusObject.Value)): 0;
        string wholeText = value.ToString();
        // The float's text in the current culture, for example "2.75" or "2,75".
        string fullText = ((float)dataBusObject.Value).ToString();

        char decimalChar;
        char firstDecimal;
        char secondDecimal;
        char thirdDecimal;

        // The decimal separator of the current culture, a comma or a point. Without one the
        // value is shown as a whole number.
        int indexOfPeriod = fullText.IndexOfAny(new[] { ',', '.' });

        // Needs at least three characters and a separator. A whole value such as 3 gives "3" and
        // goes to the else branch.
        if (fullText.Length >= 3 && indexOfPeriod >= 0)
        {
            decimalChar = fullText[indexOfPeriod];

            // Each decimal is read only if the text is long enough. For example, 2.5 gives the
            // first decimal 5 and (char)0 for the others.
            firstDecimal = indexOfPeriod + 1 < fullText.Length ? fullText[indexOfPeriod + 1] : (char)0;
            secondDecimal = indexOfPeriod + 2 < fullText.Length ? fullText[indexOfPeriod + 2] : (char)0;
            thirdDecimal = indexOfPeriod + 3 < fullText.Length ? fullText[indexOfPeriod + 3] : (char)0;
        }
        else
        {
            decimalChar = (char)0;
            firstDecimal = (char)0;
            secondDecimal = (char)0;
            thirdDecimal = (char)0;
        }

        // Missing digits are (char)0 characters, not blanks, so only a present first decimal
        // lets the decimals show.
        fullText = wholeText + decimalChar + firstDecimal + secondDecimal + thirdDecimal;
        bool validDecimals = (firstDecimal != (char)0 && (float)dataBusObject.Value >= 0.1f);
        // Keeps the whole part, the separator and the first decimal, so 2.75 shows 2.7 and 12.5
        // shows 12.5. Values below 0.1, such as 0.05, show only the whole part, "0".
        _descLoad.unloadedTonOnDumper.text = validDecimals ? fullText.Substring(0, wholeText.Length + 2) : wholeText;
    }
}
}
