using System.Collections.Generic;

/// <summary>
/// Helpers on collections.
/// </summary>
public static class CollectionUtils
{
    /// <summary>
    /// Takes out every null element, a destroyed engine object counting as null.
    /// </summary>
    public static void RemoveAllNulls<T>(List<T> list)
    {
        list.RemoveAll(element => ObjectUtil.IsNull(element));
    }
}
