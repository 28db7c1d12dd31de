/*
 * Plots brake, accelerator and decelerator pedal telemetry. Each channel is coloured from the
 * Image next to its toggle, and each toggle hides or shows its channel by index. The indices 0, 1
 * and 2 follow the order of the AddChannel calls, not the order of the handlers in the file.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Extended from GenericGraph, updates all necessary information to print <Pedals> Graph: Accelerator,
    /// Brake and Decelerator
    /// </summary>
    class MaqSimPedalsGraphManager : TelemetryGraphManager
    {
        public Selectable BrakeToggle;
        public Selectable AcceleratorToggle;
        public Selectable DeceleratorToggle;

        private void Start()
        {
            (BrakeToggle as Toggle).onValueChanged.AddListener(OnBrakeValueChanged);
            (AcceleratorToggle as Toggle).onValueChanged.AddListener(OnAcceleratorValueChanged);
            (DeceleratorToggle as Toggle).onValueChanged.AddListener(OnDeceleratorValueChanged);
        }

        /// <summary>
        /// Index 2 matches the decelerator being the third AddChannel call, even though this
        /// handler is declared first.
        /// </summary>
        private void OnDeceleratorValueChanged(bool status)
        {
            ShowChannel(2, (DeceleratorToggle as Toggle).isOn);
        }

        private void OnBrakeValueChanged(bool status)
        {
            ShowChannel(0, (BrakeToggle as Toggle).isOn);
        }

        private void OnAcceleratorValueChanged(bool status)
        {
            ShowChannel(1, (AcceleratorToggle as Toggle).isOn);
        }

        protected override void CreateChannels()
        {
            //The channel colour should be shown in the parent's ball colour
            var color = BrakeToggle.gameObject.transform.parent.GetComponentInChildren<Image>().color;
            // Searching from the toggle's parent keeps each line's colour the same as the swatch
            // beside its toggle. Editing the swatch therefore recolours the channel the next time
            // CreateChannels runs.
            AddChannel(color, TelemetryId.BrakePedal);

            color = AcceleratorToggle.gameObject.transform.parent.GetComponentInChildren<Image>().color;
            AddChannel(color, TelemetryId.GasPedal);

            color = DeceleratorToggle.gameObject.transform.parent.GetComponentInChildren<Image>().color;
            AddChannel(color, TelemetryId.Decelerator);
        }
    }
}
