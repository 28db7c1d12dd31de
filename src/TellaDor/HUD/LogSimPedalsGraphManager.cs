/*
 * Plots brake, gas and inching pedal telemetry as red, green and yellow channels, each switched on
 * or off by its own toggle. Handler indices follow the order of the AddChannel calls.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Extended from GenericGraph, updates all necessary information to print <Pedals> Graph: Accelerator,
    /// Brake and Inching Pedal.
    /// </summary>
    public class LogSimPedalsGraphManager : TelemetryGraphManager
    {
        /// <summary>
        /// Each field must reference a Toggle, because Start casts it with as and subscribes to
        /// onValueChanged.
        /// </summary>
        public Selectable BrakeToggle;
        public Selectable AcceleratorToggle;
        public Selectable InchingPedalToggle;

        private void Start()
        {
            (BrakeToggle as Toggle).onValueChanged.AddListener(OnBrakeValueChanged);
            (AcceleratorToggle as Toggle).onValueChanged.AddListener(OnAcceleratorValueChanged);
            (InchingPedalToggle as Toggle).onValueChanged.AddListener(OnInchingValueChanged);
        }

        private void OnBrakeValueChanged(bool status)
        {
            ShowChannel(0, (BrakeToggle as Toggle).isOn);
        }

        private void OnAcceleratorValueChanged(bool status)
        {
            ShowChannel(1, (AcceleratorToggle as Toggle).isOn);
        }

        private void OnInchingValueChanged(bool status)
        {
            // The inching pedal is the third channel added, so its handler uses index 2.
            ShowChannel(2, (InchingPedalToggle as Toggle).isOn);
        }

        protected override void CreateChannels()
        {
            AddChannel(Color.red, TelemetryId.BrakePedal);
            AddChannel(Color.green, TelemetryId.GasPedal);
            AddChannel(Color.yellow, TelemetryId.InchingPedal);
        }
    }
}
