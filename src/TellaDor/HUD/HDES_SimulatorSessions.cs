/*
 * Holds the sessions list grid plus the local replay and shutdown buttons.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_SimulatorSessions : AbstractHComponentDescriptor
    {

        public VerticalLayoutGroup Grid;
        public Button LocalReplayButton;
        public Button ShutdownButton;
    }
}
