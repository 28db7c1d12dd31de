using System;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// A gauge bar of segments lit from the first as the value runs from MinValue to MaxValue.
    /// </summary>
    [Serializable]
    public class Bar
    {
        public Image[] BarComponents;
        public float MinValue;
        public float MaxValue;
    }
}
