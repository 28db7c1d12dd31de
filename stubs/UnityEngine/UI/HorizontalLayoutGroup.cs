// Stand-in for UnityEngine.UI.HorizontalLayoutGroup (engine stand-in, not the engine's code).
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}
