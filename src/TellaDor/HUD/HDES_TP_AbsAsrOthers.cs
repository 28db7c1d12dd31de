/*
 * Holds one Image per telltale in this group, from hand brake, ASR, ABS and ESP with their engaged
 * states to belt, differential lock, stability sensor, wiper, stop requests and airbag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_TP_AbsAsrOthers : AbstractHComponentDescriptor
    {
        public Image HandBrake;
        public Image ASR;
        public Image ABS;
        public Image ESP;
        public Image ASREngaged;
        public Image ESPEngaged;
        public Image Belt;
        public Image DifferentialLock;
        public Image StabilitySensor;
        public Image Wiper;
        public Image StopRequestedCommon;
        public Image StopRequestedHandicapped;
        public Image Airbag;
    }
}
