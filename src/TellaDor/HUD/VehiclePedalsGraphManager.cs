/*
 * Pedal graph with four channels whose visibility follows four toggles; the channels get ids 0 to
 * 3 in the order CreateChannels adds them, and each toggle handler shows or hides the matching id.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    class VehiclePedalsGraphManager : TelemetryGraphManager
    {
        public Selectable BrakeToggle;
        public Selectable AcceleratorToggle;
        public Selectable ClutchToggle;
        public Selectable HandBrakeToggle;

        /// <summary>
        /// Each Selectable must be a Toggle; otherwise the cast yields null and registering its
        /// listener throws.
        /// </summary>
        void Start()
        {
            (BrakeToggle as Toggle).onValueChanged.AddListener(OnBrakeValueChanged);
            (AcceleratorToggle as Toggle).onValueChanged.AddListener(OnAcceleratorValueChanged);
            (ClutchToggle as Toggle).onValueChanged.AddListener(OnClutchValueChanged);
            (HandBrakeToggle as Toggle).onValueChanged.AddListener(OnHandBrakeValueChanged);
        }

        /// <summary>
        /// Handlers read isOn from the toggle instead of the passed status, which carries the same
        /// new state.
        /// </summary>
        void OnBrakeValueChanged(bool status)
        => ShowChannel(0, (BrakeToggle as Toggle).isOn);

        void OnAcceleratorValueChanged(bool status)
        => ShowChannel(1, (AcceleratorToggle as Toggle).isOn);

        void OnClutchValueChanged(bool status)
        => ShowChannel(2, (ClutchToggle as Toggle).isOn);

        void OnHandBrakeValueChanged(bool status)
        => ShowChannel(3, (HandBrakeToggle as Toggle).isOn);

        protected override void CreateChannels()
        {
            AddChannel(Color.red, TelemetryId.BrakePedal, false);
            AddChannel(Color.green, TelemetryId.GasPedal, false);
            AddChannel(Color.yellow, TelemetryId.ClutchPedal, false);
            // The fourth channel, shown by the hand-brake toggle, plots BrakeTrailer.
            AddChannel(Color.blue, TelemetryId.BrakeTrailer, false);
        }
    }
}
