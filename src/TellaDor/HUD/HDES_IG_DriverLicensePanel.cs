using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// Driver licence points: the points text and the bar segments.
    /// </summary>
    public class HDES_IG_DriverLicensePanel : AbstractHComponentDescriptor
    {
        public TMP_Text licensePoints;
        public List<GameObject> bars;
    }
}
