/*
 * Plots brake, gas and clutch pedal telemetry as three coloured channels, and lets three UI
 * toggles show or hide each channel. CreateChannels sets the channel order, and each toggle
 * handler refers to its channel by that position.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Extended from GenericGraph, updates all necessary information to print <Pedals> Graph: Accelerator,
    /// Brake and Clutch.
    /// </summary>
    class CarPedalsGraphManager : TelemetryGraphManager
    {
        /// <summary>
        /// Must reference a Toggle. Start casts it with as, so any other Selectable becomes null
        /// and the AddListener call throws.
        /// </summary>
        public Selectable BrakeToggle;
        public Selectable AcceleratorToggle;
        public Selectable ClutchToggle;

        private void Start()
        {
            (BrakeToggle as Toggle).onValueChanged.AddListener(OnBrakeValueChanged);
            (AcceleratorToggle as Toggle).onValueChanged.AddListener(OnAcceleratorValueChanged);
            (ClutchToggle as Toggle).onValueChanged.AddListener(OnClutchValueChanged);
        }

        private void OnBrakeValueChanged(bool status)
        {
            // Index 0 is the brake channel because it is the first AddChannel call. Reordering
            // CreateChannels means renumbering every handler to match.
            ShowChannel(0, (BrakeToggle as Toggle).isOn);
        }

        private void OnAcceleratorValueChanged(bool status)
        {
            ShowChannel(1, (AcceleratorToggle as Toggle).isOn);
        }

        private void OnClutchValueChanged(bool status)
        {
            ShowChannel(2, (ClutchToggle as Toggle).isOn);
        }

        protected override void CreateChannels()
        {
            AddChannel(Color.red, TelemetryId.BrakePedal);
            AddChannel(Color.green, TelemetryId.GasPedal);
            AddChannel(Color.yellow, TelemetryId.ClutchPedal);
        }
    }
}
