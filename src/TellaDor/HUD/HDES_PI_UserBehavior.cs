using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Instructor driver-state category: one toggle per breathalyzer and tiredness level.
    /// </summary>
    public class HDES_PI_UserBehavior : AbstractHComponentDescriptor
    {
        public Selectable NoneBreathalyzerSelectable;
        public Selectable LowBreathalyzerSelectable;
        public Selectable MediumBreathalyzerSelectable;
        public Selectable HighBreathalyzerSelectable;
        public Selectable NoneTirednessSelectable;
        public Selectable MediumTirednessSelectable;
        public Selectable HighTirednessSelectable;
    }
}
