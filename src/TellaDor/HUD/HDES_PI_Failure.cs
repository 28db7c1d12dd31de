using System.Collections.Generic;
using UnityEngine.UI;
using VehicleDynamics.Breakdown;

namespace TellaDor.HUD
{
    /// <summary>
    /// Instructor failure injection: one button per breakdown and a button that repairs them all.
    /// </summary>
    public class HDES_PI_Failure : AbstractHComponentDescriptor
    {
        [System.Serializable]
        public class BreakdownSelectable
        {
            public Id id;
            public Selectable component;
        }

        [System.Serializable]
        public class RestoreSelectable
        {
            public Selectable component;
        }

        public List<BreakdownSelectable> BreakdownSelectables;
        public RestoreSelectable restoreButton;
    }
}
