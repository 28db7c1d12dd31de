using System;

/// <summary>
/// String helpers for asset names, file names and enum parsing.
/// </summary>
public static class StringExtensions
{
    private const string CloneSuffix = "(Clone)";

    /// <summary>
    /// The name without the "(Clone)" suffix that instantiation appends.
    /// </summary>
    public static string RemoveCloneSuffix(this string name)
    {
        return name.EndsWith(CloneSuffix, StringComparison.Ordinal) ? name.Substring(0, name.Length - CloneSuffix.Length) : name;
    }

    public static string AddExtension(this string name, string extension)
    {
        return name + "." + extension;
    }

    /// <summary>
    /// The asset name under which an entity's prefab is stored in the bundles.
    /// </summary>
    public static string ToBundlePrefabString(this string entityName)
    {
        return entityName.AddExtension("prefab");
    }

    /// <summary>
    /// The enum member of that name (case ignored), or the default when there is none.
    /// </summary>
    public static T ToEnum<T>(this string value, T defaultValue) where T : struct
    {
        return Enum.TryParse(value, true, out T result) && Enum.IsDefined(typeof(T), result) ? result : defaultValue;
    }
}
