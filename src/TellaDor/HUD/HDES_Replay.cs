/*
 * Holds the replay panel's slider, information label, play and pause event buttons and the replay
 * time text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_Replay : AbstractHComponentDescriptor
    {

        public HSlider slider;
        public Text labelInformation;
        public HEventButton playButton;
        public HEventButton pauseButton;
        public Text replayTime;
    }
}
