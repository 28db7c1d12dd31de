using System;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Forklift speed in LED digits (one image per figure for units and tens) and its km/h sign.
    /// </summary>
    public class HDES_LP_Velocity : AbstractHComponentDescriptor
    {
        [Serializable]
        public class LedVelocimeter
        {
            public Image[] NumbersUnit;
            public Image[] NumbersTen;
            public Image KmhIndicator;
        }

        public LedVelocimeter Velocimeter;
    }
}
