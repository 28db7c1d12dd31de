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
            ShowChannel(1, (EmissionToggle as Toggle).isOn);
        }

        /// <summary>
        /// Channels are added only for active toggles, so with fuel hidden the emissions channel
        /// becomes index 0 while its toggle still shows index 1.
        /// </summary>
        protected override void CreateChannels()
        {
            if (FuelToggle.gameObject.activeInHierarchy)
                AddChannel(Color.cyan, TelemetryId.FuelConsumptionLiterHour);

            if (EmissionToggle.gameObject.activeInHierarchy)
                AddChannel(Color.red, TelemetryId.Emissions, true);
        }
    }
}
