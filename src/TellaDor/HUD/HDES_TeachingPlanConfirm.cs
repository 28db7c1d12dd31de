/*
 * Descriptor for confirming a teaching plan: a goals grid and info object, course, exercise and
 * description texts, and accept and cancel selectables.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_TeachingPlanConfirm : AbstractHComponentDescriptor
    {
        public VerticalLayoutGroup gridGoals;
        public GameObject goalsInfo;
        public Text courseText;
        public Text exerciseText;
        public Text descriptionText;
        public Selectable acceptSelectable;
        public Selectable cancelSelectable;
    }
}
