/*
 * Holds the replay list grid, back and update buttons, and the simulator serial number and PI
 * texts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_SimulatorReplays : AbstractHComponentDescriptor
    {

        public VerticalLayoutGroup Grid;
        public Button BackButton;
        public Button UpdateButton;
        public Text SerialNumberText;
        public Text SimulatorPIText;
    }
}
