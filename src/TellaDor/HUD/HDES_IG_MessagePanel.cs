using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Infraction message list: the layout the messages stack in and the prefab of one message.
    /// </summary>
    public class HDES_IG_MessagePanel : AbstractHComponentDescriptor
    {
        public VerticalLayoutGroup verticalLayout;
        public GameObject messagePanelPrefab;
    }
}
