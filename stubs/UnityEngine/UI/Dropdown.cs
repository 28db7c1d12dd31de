// Stand-in for UnityEngine.UI.Dropdown: the shared dropdown stand-in with a Text caption (engine stand-in, not the engine's code).
namespace UnityEngine.UI
{
    public class Dropdown : DropdownStandIn<Text>
    {
        protected override void SetCaption(Text caption, string text) => caption.text = text;
    }
}
