// Stand-in for UnityEngine.UI.VerticalLayoutGroup (engine stand-in, not the engine's code).
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
