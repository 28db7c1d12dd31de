/*
 * Graphs average fuel consumption, instantaneous fuel consumption and emissions as blue, yellow
 * and red channels, with one toggle per channel. A text field is also bound to the average value.
 * Handler indices 0 to 2 follow the order of the AddChannel calls in CreateChannels.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Extended from GenericGraph, updates all necessary information to print <Consumption-Emissions> Graph: Fuel
    /// consumption, Consumption/Km and Emissions
    /// </summary>
    class ConsumptionEmissionsGraphManager : TelemetryGraphManager
    {
        public Selectable AverageFuelToggle;
        public Selectable FuelToggle;
        public Selectable EmissionToggle;
        /// <summary>
        /// Receives the average fuel consumption reading through AddValue, separately from the
        /// plotted channel.
        /// </summary>
        public Text AverageFuelText;

        private void Start()
        {
            (AverageFuelToggle as Toggle).onValueChanged.AddListener(OnAverageFuelValueChanged);
            (FuelToggle as Toggle).onValueChanged.AddListener(OnFuelValueChanged);
            (EmissionToggle as Toggle).onValueChanged.AddListener(OnEmissionValueChanged);
        }

        private void OnAverageFuelValueChanged(bool status)
        {
            ShowChannel(0, (AverageFuelToggle as Toggle).isOn);
        }

        private void OnFuelValueChanged(bool status)
        {
            ShowChannel(1, (FuelToggle as Toggle).isOn);
        }

        private void OnEmissionValueChanged(bool status)
        {
            ShowChannel(2, (EmissionToggle as Toggle).isOn);
        }

        protected override void CreateChannels()
        {
            AddChannel(Color.blue, TelemetryId.AverageFuelConsumption);
            AddChannel(Color.yellow, TelemetryId.FuelConsumption);
            AddChannel(Color.red, TelemetryId.Emissions, true);

            // The text binding uses the same telemetry id as channel 0, so the label and the blue
            // line report the same quantity.
            AddValue(AverageFuelText, TelemetryId.AverageFuelConsumption);
        }
    }
}
