/*
 * Graphs eight machine gadget readings: boom and bucket positions for three machine types, load
 * percent and ripper lift. Each channel takes its colour from an Image near its toggle, so the
 * line matches the UI swatch. Each of the eight toggles shows or hides one channel. Handler
 * indices must match the order of the AddChannel calls, which differs from the order of the field
 * declarations for the last three channels.
 */
using TellaDor.Services.Telemetry;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Extended from GenericGraph, updates all necessary information to print <Maqsim_Gadgets> Graph:
    /// BoomPosition_WL, BoomPosition_BHL, BoomPosition_BDZ, BucketPosition_WL, BucketPosition_BHL,
    /// BucketPosition_BDZ, LoadPercent and Ripper Lift
    /// </summary>
    public class MaqSimGadgetsGraphManager : TelemetryGraphManager
    {
        /// <summary>
        /// Every toggle needs a parent transform with an Image beneath it, because CreateChannels
        /// reads that Image's colour for the channel.
        /// </summary>
        public Selectable WLBoomPositionToggle;
        public Selectable WLBucketPositionToggle;
        public Selectable BHLBoomPositionToggle;
        public Selectable BHLBucketPositionToggle;
        public Selectable LoadPercentToggle;
        public Selectable RipperLiftToggle;
        /// <summary>
        /// Although BDZ boom is declared after ripper lift, its channel is index 6, as
        /// CreateChannels adds ripper lift at index 5 first.
        /// </summary>
        public Selectable BDZBoomPositionToggle;
        public Selectable BDZBucketToggle;

        private void Start()
        {
            (WLBoomPositionToggle as Toggle).onValueChanged.AddListener(OnWLBoomValueChanged);
            (WLBucketPositionToggle as Toggle).onValueChanged.AddListener(OnWLBucketValueChanged);
            (BHLBoomPositionToggle as Toggle).onValueChanged.AddListener(OnBHLBoomValueChanged);
            (BHLBucketPositionToggle as Toggle).onValueChanged.AddListener(OnBHLBucketValueChanged);
            (LoadPercentToggle as Toggle).onValueChanged.AddListener(OnLoadPercentValueChanged);
            (RipperLiftToggle as Toggle).onValueChanged.AddListener(OnRipperLiftValueChanged);
            (BDZBoomPositionToggle as Toggle).onValueChanged.AddListener(OnBDZBoomValueChanged);
            (BDZBucketToggle as Toggle).onValueChanged.AddListener(OnBDZBucketValueChanged);
        }

        protected override void CreateChannels()
        {
            // The channel colour should be shown in the parent's ball colour
            var color = WLBoomPositionToggle.gameObject.transform.parent.GetComponentInChildren<Image>().color;
            // The colour comes from the first Image that GetComponentInChildren finds under the
            // toggle's parent, starting with the parent itself.
            AddChannel(color, TelemetryId.WLBoomPosition);

            color = WLBucketPositionToggle.gameObject.transform.parent.GetComponentInChildren<Image>().color;
            AddChannel(color, TelemetryId.WLBucketPosition);

            color = BHLBoomPositionToggle.gameObject.transform.parent.GetComponentInChildren<Image>().color;
            AddChannel(color, TelemetryId.BLBoomPosition);

            color = BHLBucketPositionToggle.gameObject.transform.parent.GetComponentInChildren<Image>().color;
            AddChannel(color, TelemetryId.BLBucketPosition);

            color = LoadPercentToggle.gameObject.transform.parent.GetComponentInChildren<Image>().color;
            // Load percent is channel 4, the only one in this graph passing true as the third
            // argument.
            AddChannel(color, TelemetryId.CurrentLoadingPercent, true);

            color = RipperLiftToggle.gameObject.transform.parent.GetComponentInChildren<Image>().color;
            AddChannel(color, TelemetryId.RipperLift);

            color = BDZBoomPositionToggle.gameObject.transform.parent.GetComponentInChildren<Image>().color;
            AddChannel(color, TelemetryId.BDZBoomPosition);

            color = BDZBucketToggle.gameObject.transform.parent.GetComponentInChildren<Image>().color;
            AddChannel(color, TelemetryId.BDZBucketPosition);
        }

        private void OnWLBoomValueChanged(bool status)
        {
            // Index 0 matches the first AddChannel call for the wheel-loader boom.
            ShowChannel(0, (WLBoomPositionToggle as Toggle).isOn);
        }

        private void OnWLBucketValueChanged(bool status)
        {
            ShowChannel(1, (WLBucketPositionToggle as Toggle).isOn);
        }

        private void OnBHLBoomValueChanged(bool status)
        {
            ShowChannel(2, (BHLBoomPositionToggle as Toggle).isOn);
        }

        private void OnBHLBucketValueChanged(bool status)
        {
            ShowChannel(3, (BHLBucketPositionToggle as Toggle).isOn);
        }

        private void OnLoadPercentValueChanged(bool status)
        {
            ShowChannel(4, (LoadPercentToggle as Toggle).isOn);
        }

        private void OnBDZBucketValueChanged(bool status)
        {
            // BDZ bucket is the last channel added, so index 7 applies even though this handler
            // appears before the boom handler.
            ShowChannel(7, (BDZBucketToggle as Toggle).isOn);
        }

        private void OnBDZBoomValueChanged(bool status)
        {
            // The BDZ boom is the seventh channel added, hence index 6.
            ShowChannel(6, (BDZBoomPositionToggle as Toggle).isOn);
        }

        private void OnRipperLiftValueChanged(bool status)
        {
            // Ripper lift is added sixth in CreateChannels, hence index 5.
            ShowChannel(5, (RipperLiftToggle as Toggle).isOn);
        }
    }
}
