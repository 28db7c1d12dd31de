/*
 * Descriptor holding a vertical grid and a back button selectable.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_CoursesTeachingPlan : AbstractHComponentDescriptor
    {
        public VerticalLayoutGroup GridGameObject;
        public Selectable BackButton;
    }
}
