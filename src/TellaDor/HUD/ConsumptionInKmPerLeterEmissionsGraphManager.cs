/*
 * Graphs fuel use expressed in kilometres per litre, both as a running average and as an
 * instantaneous value, together with emissions. There is one toggle per channel, plus a text field
 * bound to the average. Handler indices 0 to 2 follow the order of the AddChannel calls.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Extended from GenericGraph, updates all necessary information to print <Consumption-Emissions> Graph in KmPerLitre:
    /// Km per Liter Consumed, instant consumption and Emissions
    /// </summary>
    class ConsumptionInKmPerLeterEmissionsGraphManager : TelemetryGraphManager
    {
        public Selectable AverageFuelToggle;
        public Selectable FuelToggle;
        public Selectable EmissionToggle;
        /// <summary>
        /// Shows the average kilometres-per-litre reading through AddValue, independently of
        /// whether its graph channel is toggled on.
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
            AddChannel(Color.blue, TelemetryId.AverageFuelConsumptionInKmPerLiter);
            AddChannel(Color.yellow, TelemetryId.FuelConsumptionInKmPerLiter);
            AddChannel(Color.red, TelemetryId.Emissions, true);

            // The text binding shares channel 0's telemetry id, so the label matches the blue line
            // rather than the instantaneous yellow one.
            AddValue(AverageFuelText, TelemetryId.AverageFuelConsumptionInKmPerLiter);
        }
    }
}
