/*
 * Descriptor for a configuration screen: a vertical grid plus accept and cancel selectables.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_Configuration : AbstractHComponentDescriptor
    {
        public VerticalLayoutGroup GridGameObject;
        public Selectable AcceptButton;
        public Selectable CancelButton;
    }
}
