/*
 * Draws the bar gauges of an indicator panel. The fuel bar follows FillRate and the retarder bar
 * follows the Retarder key. The water temperature bar shows a fixed value that overheating
 * breakdowns switch between 75 and 150. The converter oil, hydraulic oil and retarder oil
 * temperature bars are always drawn at 75. DisplayIndications redraws every bar from current bus
 * values, while ForceDisplayIndicators switches every segment and the retarder icon on or off
 * together.
 */
using UnityEngine;
using VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
    public class DPIndicatorsHandler : MSPIndicatorsHandler
    {
        #region Fields

        /// <summary>
        /// Reassigned from the GameObject in InitializeComponent, so any value set on the field
        /// beforehand is replaced.
        /// </summary>
        public HDES_DP_Indicators _descIndicators;

        /// <summary>
        /// Water temperature handed to DrawBarFakeValues: 75 normally, 150 while an Overheating
        /// breakdown is active.
        /// </summary>
        private float fakeWaterTemperature = 75;

        #endregion Fields

        /// <summary>
        /// After base initialization, all bars and the retarder icon start hidden.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descIndicators = GetComponent<HDES_DP_Indicators>();

            base.InitializeComponent(screen, descriptor);
            ForceDisplayIndicators(false);
        }

        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();

            databus.SubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
            databus.SubscribeOnChangeValue(DataBusKey.Retarder, DrawRetarderBar);
            // Breakdown events are only used here to switch the water temperature value.
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();

            databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
            databus.UnsubscribeOnChangeValue(DataBusKey.Retarder, DrawRetarderBar);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        protected override void DisplayIndications(bool state)
        {
            // Fill rate is read with a float fallback and the retarder with an int fallback,
            // because DrawRetarderBar unboxes its value as int.
            DrawFuelBar(new DataBusObject(DataBusKey.FillRate, GetValue(DataBusKey.FillRate, 0f)));
            DrawWaterTemperatureBarFakeValues(fakeWaterTemperature);
            DrawConverterOilTemperatureBarFakeValues(75f);
            DrawHydraulicOilTemperatureBarFakeValues(75f);
            DrawRetarderBar(new DataBusObject(DataBusKey.Retarder, GetValue(DataBusKey.Retarder, 0)));
            DrawRetarderTemperatureBarFakeValues(75f);
        }

        protected override void ForceDisplayIndicators(bool state)
        {
            EnableBar(_descIndicators.FuelBar.BarComponents, state);
            EnableBar(_descIndicators.WaterTemperatureBar.BarComponents, state);
            EnableBar(_descIndicators.ConverterOilTemperatureBar.BarComponents, state);
            EnableBar(_descIndicators.HydraulicOilTemperatureBar.BarComponents, state);
            EnableBar(_descIndicators.Retarder.BarComponents, state);
            EnableBar(_descIndicators.RetarderOilTemperature.BarComponents, state);
            SetActive(_descIndicators.RetarderIcon, state);
        }

        #region Draw

        private void DrawFuelBar(DataBusObject dataBusObject)
        {
            DrawBar(dataBusObject, _descIndicators.FuelBar);
        }

        private void DrawWaterTemperatureBar(DataBusObject dataBusObject)
        {
            DrawBar(dataBusObject, _descIndicators.WaterTemperatureBar);
        }

        private void DrawConverterOilTemperatureBar(DataBusObject dataBusObject)
        {
            DrawBar(dataBusObject, _descIndicators.ConverterOilTemperatureBar);
        }

        private void DrawHydraulicOilTemperatureBar(DataBusObject dataBusObject)
        {
            DrawBar(dataBusObject, _descIndicators.HydraulicOilTemperatureBar);
        }

        private void DrawRetarderBar(DataBusObject dataBusObject)
        {
            // Ignored while the key is at -1 or the initial animation runs, so animation output is
            // not overwritten.
            if (_keyState != -1 && !_isInitialAnimation)
            {
                // The boxed value must be an int for this cast.
                var retarderValue = (int)dataBusObject.Value;
                var retarderMin = _descIndicators.Retarder.MinValue;
                var retarderMax = _descIndicators.Retarder.MaxValue;

                for (int i = 0; i < _descIndicators.Retarder.BarComponents.Length; i++)
                {
                    // Segment i is lit when value - 1 reaches min + step * i, with step = (max -
                    // min) / segment count. Example: min 0, max 100, 5 segments gives a step of
                    // 20. A value of 41 tests 40 against 0, 20, 40 and 60, so it lights three
                    // segments. A value of 0 lights none.
                    SetActive(_descIndicators.Retarder.BarComponents[i],
                        retarderValue - 1 >= ((retarderMax - retarderMin) / _descIndicators.Retarder.BarComponents.Length) * i + retarderMin);

                    // The icon test does not depend on i: the icon is lit once the value reaches
                    // min + one step, such as 20 in the example above. With no segments the loop
                    // does not run and the icon is left unchanged.
                    SetActive(_descIndicators.RetarderIcon,
                        retarderValue >= ((retarderMax - retarderMin) / _descIndicators.Retarder.BarComponents.Length) + retarderMin);
                }
            }
        }

        private void DrawRetarderTemperatureBar(DataBusObject dataBusObject)
        {
            DrawBar(dataBusObject, _descIndicators.RetarderOilTemperature);
        }

        #region Draw fake values

        private void DrawWaterTemperatureBarFakeValues(float value)
        {
            DrawBarFakeValues(value, _descIndicators.WaterTemperatureBar);
        }

        private void DrawConverterOilTemperatureBarFakeValues(float value)
        {
            DrawBarFakeValues(value, _descIndicators.ConverterOilTemperatureBar);
        }

        private void DrawHydraulicOilTemperatureBarFakeValues(float value)
        {
            DrawBarFakeValues(value, _descIndicators.HydraulicOilTemperatureBar);
        }

        private void DrawRetarderTemperatureBarFakeValues(float value)
        {
            DrawBarFakeValues(value, _descIndicators.RetarderOilTemperature);
        }

        #endregion Draw fake values
        #endregion Draw

        #region Failures
        /// <summary>
        /// Only an Overheating id changes the stored temperature. The bar is redrawn for every
        /// Breakdown payload.
        /// </summary>
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            if (dataBusObject.Value is Breakdown)
            {
                bool isBrokenDown = ((Breakdown)dataBusObject.Value).IsBrokenDown;

                if (((Breakdown)dataBusObject.Value).Id == Id.Overheating)
                {
                    if (isBrokenDown)
                    {
                        fakeWaterTemperature = 150;
                    }
                    if (!isBrokenDown)
                    {
                        fakeWaterTemperature = 75;
                    }
                }
                DrawWaterTemperatureBarFakeValues(fakeWaterTemperature);
            }
        }
        #endregion Failures
    }
}
