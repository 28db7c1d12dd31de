/// <summary>
/// Null checks that also treat a destroyed engine object as null.
/// </summary>
public static class ObjectUtil
{
    public static bool IsNull(this object obj)
    {
        if (obj is UnityEngine.Object unityObject) return unityObject == null;
        return obj == null;
    }

    public static bool IsNotNull(this object obj)
    {
        return !IsNull(obj);
    }
}
