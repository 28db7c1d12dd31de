/*
 * Draws four bar gauges for a panel, extending MSPIndicatorsHandler. The fuel bar follows the
 * FillRate bus key, and three temperature bars are drawn from fixed values through
 * DrawBarFakeValues. The water temperature value switches between 75 and 150 as an Overheating
 * breakdown starts or ends, and every Breakdown write redraws that bar. DisplayIndications redraws
 * all four bars from current values, while ForceDisplayIndicators switches whole bars on or off.
 */
namespace TellaDor.HUD
{
    public class LPIndicatorsHandler : MSPIndicatorsHandler
    {
        #region Protected Fields
        /// <summary>
        /// Holds the four bar descriptions. It is fetched before base initialization so that
        /// overrides reached from the base call find it set.
        /// </summary>
        protected HDES_LP_Indicators _descIndicators;
        #endregion Protected Fields

        #region Public Methods
        /// <summary>
        /// All bars are hidden right after base initialization, so the panel starts blank until a
        /// display pass draws them.
        /// </summary>
        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            _descIndicators = GetComponent<HDES_LP_Indicators>();
            base.InitializeComponent(screen, descriptor);
            ForceDisplayIndicators(false);
            Initialized = true;
        }

        #endregion Public Methods

        #region Private Fields
        /// <summary>
        /// Current water temperature shown on its bar: 75 normally and 150 while an Overheating
        /// breakdown is active.
        /// </summary>
        private float fakeWaterTemperature = 75.0f;
        #endregion Private Fields

        #region Protected Methods
        /// <summary>
        ///Responsável por iniciar o recebimento de eventos dos IDs.
        /// </summary>
        protected override void SubscribeToBus()
        {
            base.SubscribeToBus();
            databus.SubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
            // Fuel updates arrive when the value changes, and breakdowns arrive on every write.
            // UnsubscribeToBus removes the same pairs.
            databus.SubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);
        }

        /// <summary>
        ///Responsável por finalizar o recebimento de eventos dos IDs.
        /// </summary>
        protected override void UnsubscribeToBus()
        {
            base.UnsubscribeToBus();
            databus.UnsubscribeOnChangeValue(DataBusKey.FillRate, DrawFuelBar);
            databus.UnsubscribeOnWriteValue(DataBusKey.Breakdown, OnVehicleBreakdown);

        }

        /// <summary>
        /// Responsável por Ativar/Desativar os indicadores com base no parametro passado.
        /// </summary>
        /// <param name="state">Estado que indica se deve ou não exibir.</param>
        protected override void DisplayIndications(bool state)
        {
            // Fuel uses the latest FillRate with 0 as the default, water uses
            // fakeWaterTemperature, and the converter and hydraulic oil bars always receive 75.
            DrawFuelBar(new DataBusObject(DataBusKey.FillRate, GetValue(DataBusKey.FillRate, 0f)));
            DrawWaterTemperatureBarFakeValues(fakeWaterTemperature);
            DrawConverterOilTemperatureBarFakeValues(75f);
            DrawHydraulicOilTemperatureBarFakeValues(75f);
        }

        /// <summary>
        /// Responsável por Ativar/Desativar os indicadores com base no parametro passado.
        /// </summary>
        /// <param name="state">Estado que indica se deve ou não exibir.</param>
        protected override void ForceDisplayIndicators(bool state)
        {
           // Enables or disables every component of each bar, without regard to the values.
           EnableBar(_descIndicators.FuelBar.BarComponents, state);
           EnableBar(_descIndicators.WaterTemperatureBar.BarComponents, state);
           EnableBar(_descIndicators.ConverterOilTemperatureBar.BarComponents, state);
           EnableBar(_descIndicators.HydraulicOilTemperatureBar.BarComponents, state);
        }
        #endregion Protected Methods

        #region Private Methods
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
        private void OnVehicleBreakdown(DataBusObject dataBusObject)
        {
            // Only Breakdown values are handled. Anything else written under that key is ignored.
            if (dataBusObject.Value is VehicleDynamics.Breakdown.Breakdown)
            {
                bool isBrokenDown = ((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).IsBrokenDown;
                // Other ids leave fakeWaterTemperature unchanged. Example: an Overheating
                // breakdown with IsBrokenDown true sets 150, and clearing it sets 75 again.
                if (((VehicleDynamics.Breakdown.Breakdown)dataBusObject.Value).Id == VehicleDynamics.Breakdown.Id.Overheating)
                {
                    if (isBrokenDown) fakeWaterTemperature = 150.0f;
                    if (!isBrokenDown) fakeWaterTemperature = 75.0f;
                }
                // Runs for every Breakdown write, so the water bar is redrawn with its current
                // value even when another id arrives.
                DrawWaterTemperatureBarFakeValues(fakeWaterTemperature);
            }
        }
        #endregion Private Methods
    }
}
