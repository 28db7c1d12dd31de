using System.Collections.Generic;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Instructor failure category: a button per breakdown (each in its own row) and the button
    /// that repairs them all.
    /// </summary>
    public class HDES_PI_Failure : AbstractHComponentDescriptor
    {
        [System.Serializable]
        public class BreakdownSelectable
        {
            public VehicleDynamics.Breakdown.Id id;
            public Selectable component;
        }

        public List<BreakdownSelectable> BreakdownSelectables = new List<BreakdownSelectable>();
        public BreakdownSelectable restoreButton;
    }
}
