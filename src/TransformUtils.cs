using UnityEngine;

/// <summary>
/// Transform hierarchy helpers, callable as statics or as extension methods.
/// </summary>
public static class TransformUtils
{
    public static void AddChild(Transform parent, Transform child)
    {
        child.SetParent(parent, true);
    }

    /// <summary>
    /// Parents the child and puts it at the parent's origin with the parent's orientation.
    /// </summary>
    public static void AddChildAndResetItsLocalPositionAndRotation(this Transform parent, Transform child)
    {
        child.SetParent(parent, false);
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
    }

    public static void ResetLocalTransform(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Puts the target at the source's world pose.
    /// </summary>
    public static void CopyTransform(Transform source, Transform target)
    {
        target.SetPositionAndRotation(source.position, source.rotation);
    }

    /// <summary>
    /// Depth-first search of the descendants (not the transform itself); null when none has the name.
    /// </summary>
    public static Transform FindChildByName(this Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            var child = parent.GetChild(i);
            if (child.name == name) return child;
            var found = FindChildByName(child, name);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>
    /// Parents the transform under the root object of that name, creating it when absent.
    /// </summary>
    public static void AddTransformTo(this Transform transform, string parentName)
    {
        var parent = GameObject.Find(parentName);
        if (parent == null) parent = new GameObject(parentName);
        transform.SetParent(parent.transform, true);
    }

    public static void DestroyAllChildrens(Transform parent)
    {
        for (int i = parent.childCount - 1; i >= 0; i--)
            Object.Destroy(parent.GetChild(i).gameObject);
    }
}
