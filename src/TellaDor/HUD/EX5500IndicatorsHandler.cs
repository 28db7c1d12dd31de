/*
 * Draws the gauge bars and the fuel bar of an indicator panel. The gauge bars use fixed fake
 * readings, and a breakdown replaces a reading with a pinned 0 or 1. The fuel bar follows the
 * FillRate bus value on each change. Each breakdown write redraws the affected bar and stores a
 * flag, and DisplayIndications later redraws every bar from those flags. DrawFilledBar draws
 * nothing while _keyState is -1 or _isInitialAnimation is set.
 */
using TellaDor.HUD;
using TellaDor.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
public class EX5500IndicatorsHandler : MSPIndicatorsHandler
{
    private HDES_EX5500_Indicators _descIndicators;
    private bool _isLowMotorOilPreassureFailure;
    private bool _isHighHydraulicOilTemperatureFailure;
    private bool _isMissingCoolingLiquidTemperatureFeedbackFailure;
    private bool _isHighCoolingLiquidTemperatureFailure;
    private bool _isHighMotorOilTemperatureFailure;
    /// <summary>
    /// Source of a bar's value, as chosen by getBarFillMode.
    /// </summary>
    enum filledBarMode
    {
        databus,
        fakevalue,
        none
    }

    /// <summary>
    /// The descriptor is fetched before base setup. Afterwards the bars and icons are put into
    /// their off state.
    /// </summary>
    public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
    {
        _descIndicators = GetComponent<HDES_EX5500_Indicators>();
        base.InitializeComponent(screen, descriptor);

        ForceDisplayIndicators(false);

        Initialized = true;
    }
    protected override void SubscribeToBus()
    {
        base.SubscribeToBus();

        databus.SubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
        databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
    }

    protected override void UnsubscribeToBus()
    {
        base.UnsubscribeToBus();

        databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
        databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
    }

    /// <summary>
    /// High temperature wins over missing feedback. Either flag pins the reading: 1 for high
    /// temperature, 0 otherwise. So missing feedback alone gives 0, and both flags give 1. With
    /// neither flag the fake reading is used.
    /// </summary>
    private float coolLiqTemp()
    {
        float retValue;
        if (_isHighCoolingLiquidTemperatureFailure || _isMissingCoolingLiquidTemperatureFeedbackFailure)
        {
            retValue = _isHighCoolingLiquidTemperatureFailure ? 1.0f : 0.0f;
        }
        else
            retValue = _fakeCoolingLiquidTemperature;
        return retValue;
    }
    /// <summary>
    /// Fuel is read back from the bus, defaulting to 0 when unset. The icons are set to the
    /// opposite of state.
    /// </summary>
    protected override void DisplayIndications(bool state)
    {
        DrawFuelBar(new DataBusObject(DataBusKey.FillRate, this.GetValue<float>(DataBusKey.FillRate, 0.0f)));
        DrawFilledBar(_descIndicators.oilPressureBar, null, _isLowMotorOilPreassureFailure ? 0f : _fakeOilPressure);
        DrawFilledBar(_descIndicators.oilHydrPressureBar, null, _isHighHydraulicOilTemperatureFailure ? 1f : _fakeOilHydraPressure);
        DrawFilledBar(_descIndicators.coolingLiqBar, null, coolLiqTemp());
        DrawFilledBar(_descIndicators.oilTemperatureBar, null, _isHighMotorOilTemperatureFailure ? 1f : _fakeOilTempereature);
        foreach (Image image in _descIndicators.indicatorComponents)
        {
            SetActive(image, !state);
        }
    }
    /// <summary>
    /// With true, the bars get fill 0 and the icons turn on. With false, the bars get fill 1 and
    /// the icons go off. The fuel mask is set to 0 in both cases.
    /// </summary>
    protected override void ForceDisplayIndicators(bool state)
    {
        EnableFilledBar(_descIndicators.oilPressureBar, state);
        EnableFilledBar(_descIndicators.oilHydrPressureBar, state);
        EnableFilledBar(_descIndicators.coolingLiqBar, state);
        EnableFilledBar(_descIndicators.oilTemperatureBar, state);

        foreach(Image image in _descIndicators.indicatorComponents)
        {
            SetActive(image, state);
        }

        _descIndicators.fuelBarMask.fillAmount = 0.0f;

    }
    /// <summary>
    /// Returns databus only when a bus object is given and fakeValue keeps its default of -1.
    /// Returns fakevalue only when no object is given and fakeValue is not -1. Otherwise returns
    /// none, so a fake reading of exactly -1 counts as absent.
    /// </summary>
    private filledBarMode getBarFillMode(FilledBar bar, DataBusObject dataBusObject = null, float fakeValue = -1)
    {
        filledBarMode retValue = filledBarMode.none;
        if (dataBusObject == null && fakeValue != -1)
        {
            retValue = filledBarMode.fakevalue;
        }
        else if (dataBusObject != null && fakeValue == -1)
        {
            retValue = filledBarMode.databus;
        }
        return retValue;
    }
    /// <summary>
    /// While the key is -1 or the animation runs, nothing is drawn. A breakdown redraw in that time
    /// is dropped, and it shows only in a later DisplayIndications. In mode none, barValue falls
    /// back to fakeValue.
    /// </summary>
    private void DrawFilledBar(FilledBar bar, DataBusObject dataBusObject = null, float fakeValue = -1)
    {
        filledBarMode mode = getBarFillMode(bar, dataBusObject, fakeValue);
        if(_keyState!=-1 && !_isInitialAnimation)
        {
            float barValue = mode == filledBarMode.databus ? (float)dataBusObject.Value : fakeValue;
            float minValue = bar.MinValue;
            float maxValue = bar.MaxValue;
            // The value is taken from MinValue over the range width. With a range of 0..1 and a
            // value of 0.25, scaleValue is 0.25, and 0.75 is mapped onto the rotation range. A
            // zero-width range divides by zero.
            float scaleValue = (barValue - minValue) / (maxValue - minValue);
            bar.BarMask.fillAmount = MathUtils.Scale(1 - scaleValue, 0, 1, bar.MinRotationValue, bar.MaxRotationValue);
        }
    }
    private void EnableFilledBar(FilledBar bar, bool state)
    {
        if (state)
            bar.BarMask.fillAmount = 0.0f;
        else
            bar.BarMask.fillAmount = 1.0f;
    }

    /// <summary>
    /// The fill is inverted: a fill rate of 0.3 gives a mask fill of 0.7. The bus value must be a
    /// float.
    /// </summary>
    private void DrawFuelBar(DataBusObject dataBusObject)
    {
        _descIndicators.fuelBarMask.fillAmount = 1.0f - (float)dataBusObject.Value;
    }

    /// <summary>
    /// Each handled Id redraws its bar before storing the flag. Active pins the bar at 0 or 1;
    /// inactive returns it to the fake reading. Both cooling Ids share coolingLiqBar, so the latest
    /// write decides what it shows until DisplayIndications applies coolLiqTemp.
    /// </summary>
    private void OnVehicleBreakdown(DataBusObject dataBusObject)
    {
        if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown)
        {
            bool active = ((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).IsBrokenDown;
            if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.LowMotorOilPreassure)
            {
                if (active)
                    DrawFilledBar(_descIndicators.oilPressureBar, null, 0.0f);
                if (!active)
                    DrawFilledBar(_descIndicators.oilPressureBar, null, _fakeOilPressure);
                _isLowMotorOilPreassureFailure = active;
            }
            if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.HighHydraulicOilTemperature)
            {
                if (active)
                    DrawFilledBar(_descIndicators.oilHydrPressureBar, null, 1.0f);
                if (!active)
                    DrawFilledBar(_descIndicators.oilHydrPressureBar, null, _fakeOilHydraPressure);
                _isHighHydraulicOilTemperatureFailure = active;
            }
            if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.MissingCoolingLiquidTemperatureFeedback)
            {
                if (active)
                    DrawFilledBar(_descIndicators.coolingLiqBar, null, 0.0f);
                if (!active)
                    DrawFilledBar(_descIndicators.coolingLiqBar, null, _fakeCoolingLiquidTemperature);
                _isMissingCoolingLiquidTemperatureFeedbackFailure = active;
            }
            if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.HighCoolingLiquidTemperature)
            {
                if (active)
                    DrawFilledBar(_descIndicators.coolingLiqBar, null, 1.0f);
                if (!active)
                    DrawFilledBar(_descIndicators.coolingLiqBar, null, _fakeCoolingLiquidTemperature);
                _isHighCoolingLiquidTemperatureFailure = active;
            }
            if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.HighMotorOilTemperature)
            {
                if (active)
                    DrawFilledBar(_descIndicators.oilTemperatureBar, null, 1.0f);
                if (!active)
                    DrawFilledBar(_descIndicators.oilTemperatureBar, null, _fakeOilTempereature);
                _isHighMotorOilTemperatureFailure = active;
            }
        }
    }
}
}
