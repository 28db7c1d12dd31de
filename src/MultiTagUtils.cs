using UnityEngine;

/// <summary>
/// Tag checks on objects that carry a MultiTag on themselves or a parent.
/// </summary>
public static class MultiTagUtils
{
    public static bool HasTag(GameObject go, Tags tag)
    {
        var multiTag = go.GetComponentInParent<MultiTag>();
        return multiTag != null && multiTag.ContainsTag(tag);
    }
}
