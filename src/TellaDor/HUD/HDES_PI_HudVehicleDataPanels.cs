using System;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Where the instructor's vehicle panels go: the tab toggle and container templates of the
    /// dynamic area, and the fixed slots of the static panels by panel type.
    /// </summary>
    public class HDES_PI_HudVehicleDataPanels : AbstractHComponentDescriptor
    {
        [Serializable]
        public class PanelsToInstantiate
        {
            public HUDVehicleData.PanelType PanelType;
            public CanvasGroup CanvasGroup;
        }

        public Toggle DynamicToggle;
        public GameObject DynamicPanel;
        public PanelsToInstantiate[] StaticPanels;
    }
}
