using UnityEngine;

/// <summary>
/// GameObject hierarchy helpers, callable as statics or as extension methods.
/// </summary>
public static class GameObjectUtils
{
    /// <summary>
    /// The topmost GameObject of the hierarchy the object is in.
    /// </summary>
    public static GameObject FindRootParent(this GameObject gameObject)
    {
        return gameObject.transform.root.gameObject;
    }
}
