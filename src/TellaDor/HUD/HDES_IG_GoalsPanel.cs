using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Exercise goals: the panel shown or hidden with the goals, the grid holding the goal slots,
    /// and the ten slots.
    /// </summary>
    public class HDES_IG_GoalsPanel : AbstractHComponentDescriptor
    {
        public GameObject panel;
        public GridLayoutGroup goalsBody;
        public GoalElement[] goals;
    }
}
