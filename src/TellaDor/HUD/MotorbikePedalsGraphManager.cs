/*
 * Graphs motorbike controls on four channels: front brake, rear brake, throttle and clutch. Each
 * has a toggle that shows or hides its line. Channel indices 0 to 3 come from the order of the
 * AddChannel calls, and each handler hard-codes its own index.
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
    class MotorbikePedalsGraphManager : TelemetryGraphManager
    {
        /// <summary>
        /// The motorbike has separate front and rear brakes, so channel 0 is FrontBrake and channel
        /// 1 is RearBrake. This shifts the accelerator to index 2.
        /// </summary>
        public Selectable FrontBrakeToggle;
        public Selectable BackBrakeToggle;
        public Selectable AcceleratorToggle;
        public Selectable ClutchToggle;

        private void Start()
        {
            (FrontBrakeToggle as Toggle).onValueChanged.AddListener(OnFrontBrakeValueChanged);
            (BackBrakeToggle as Toggle).onValueChanged.AddListener(OnBackBrakeValueChanged);
            (AcceleratorToggle as Toggle).onValueChanged.AddListener(OnAcceleratorValueChanged);
            (ClutchToggle as Toggle).onValueChanged.AddListener(OnClutchValueChanged);
        }

        private void OnFrontBrakeValueChanged(bool status)
        {
            ShowChannel(0, (FrontBrakeToggle as Toggle).isOn);
        }

        private void OnBackBrakeValueChanged(bool status)
        {
            ShowChannel(1, (BackBrakeToggle as Toggle).isOn);
        }

        private void OnAcceleratorValueChanged(bool status)
        {
            ShowChannel(2, (AcceleratorToggle as Toggle).isOn);
        }

        private void OnClutchValueChanged(bool status)
        {
            // The clutch is the fourth AddChannel call, so its index is 3; adding a channel
            // earlier would mean renumbering this handler.
            ShowChannel(3, (ClutchToggle as Toggle).isOn);
        }

        protected override void CreateChannels()
        {
            AddChannel(Color.blue, TelemetryId.FrontBrake);
            AddChannel(Color.red, TelemetryId.RearBrake);
            AddChannel(Color.green, TelemetryId.GasPedal);
            AddChannel(Color.yellow, TelemetryId.ClutchPedal);
        }
    }
}
