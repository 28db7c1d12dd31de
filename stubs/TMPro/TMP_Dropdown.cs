// Stand-in for TMPro.TMP_Dropdown: the shared dropdown stand-in (UnityEngine.UI.DropdownStandIn) with a TextMeshPro caption (TextMeshPro stand-in, not the package's code).
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : DropdownStandIn<TMP_Text>
    {
        protected override void SetCaption(TMP_Text caption, string text) => caption.text = text;
    }
}
