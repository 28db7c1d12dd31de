using System;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// A gauge bar drawn by a mask image over it: the mask's fill runs between MinRotationValue
    /// and MaxRotationValue as the value runs between MinValue and MaxValue.
    /// </summary>
    [Serializable]
    public class FilledBar
    {
        public Image BarMask;
        public float MinValue;
        public float MaxValue;
        public float MinRotationValue;
        public float MaxRotationValue;
    }
}
