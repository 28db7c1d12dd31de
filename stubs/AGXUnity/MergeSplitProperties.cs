// Stand-in for AGXUnity.MergeSplitProperties: whether a body may merge with and split from others; it keeps the flags set on it (physics package stand-in).
namespace AGXUnity
{
    public class MergeSplitProperties : ScriptComponent
    {
        public bool EnableMerge { get; set; }
        public bool EnableSplit { get; set; }
    }
}
