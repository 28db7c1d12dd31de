using System;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// The LED tachometer's four digit groups (one image per digit 0-9 in each), its point and its
    /// RPM sign.
    /// </summary>
    [Serializable]
    public class LedLoaderTachometer
    {
        public Image[] NumbersUnit;
        public Image[] NumbersTen;
        public Image[] NumbersHundred;
        public Image[] NumbersUnitThousand;
        public Image Point;
        public Image RPMIndicator;
    }
}
