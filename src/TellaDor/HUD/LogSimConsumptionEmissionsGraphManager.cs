using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Extended from GenericGraph, updates all necessary information to print <Consumption-Emissions> LogSim Graph: Fuel
    /// consumption and Emissions
    /// </summary>
    public class LogSimConsumptionEmissionsGraphManager : TelemetryGraphManager
    {
        public Selectable FuelToggle;
        public Selectable EmissionToggle;

        private int emissionChannelIndex = 1;

        private void Start()
        {
            (FuelToggle as Toggle).onValueChanged.AddListener(OnFuelValueChanged);
            (EmissionToggle as Toggle).onValueChanged.AddListener(OnEmissionValueChanged);
        }

        private void OnFuelValueChanged(bool status)
        {
            ShowChannel(0, (FuelToggle as Toggle).isOn);
        }

        private void OnEmissionValueChanged(bool status)
        {
            ShowChannel(emissionChannelIndex, (EmissionToggle as Toggle).isOn);
        }

        /// <summary>
        /// Channels are added only for active toggles, so with fuel hidden the emissions channel
        /// becomes index 0, and its toggle follows that index.
        /// </summary>
        protected override void CreateChannels()
        {
            emissionChannelIndex = FuelToggle.gameObject.activeInHierarchy ? 1 : 0;

            if (FuelToggle.gameObject.activeInHierarchy)
                AddChannel(Color.cyan, TelemetryId.FuelConsumptionLiterHour);

            if (EmissionToggle.gameObject.activeInHierarchy)
                AddChannel(Color.red, TelemetryId.Emissions, true);
        }
    }
}
