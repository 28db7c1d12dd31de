// Stand-in for UnityEngine.UI.HorizontalOrVerticalLayoutGroup, the base of the horizontal and vertical groups (engine stand-in, not the engine's code).
namespace UnityEngine.UI
{
    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
    }
}
