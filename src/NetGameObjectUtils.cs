using UnityEngine;

/// <summary>
/// Networked children of a networked object.
/// </summary>
public static class NetGameObjectUtils
{
    /// <summary>
    /// Makes the child's pose travel with the parent's TransformSync, added if the parent has none.
    /// </summary>
    public static void AddNetChild(GameObject parent, GameObject child, bool syncRotation)
    {
        var sync = parent.GetComponent<TransformSync>();
        if (sync == null)
            sync = parent.AddComponent<TransformSync>();
        sync.AddTransform(child.transform, syncRotation);
    }
}
