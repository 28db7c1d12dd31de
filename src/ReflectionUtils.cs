using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// Reflection helpers over the game's own types and objects.
/// </summary>
public static class ReflectionUtils
{
    /// <summary>
    /// The concrete types of this assembly that derive from the given type.
    /// </summary>
    public static IEnumerable<Type> GetSubTypesOfType(Type baseType)
    {
        return baseType.Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(baseType));
    }

    /// <summary>
    /// The non-null values of the object's instance fields (public or not, inherited included)
    /// whose type is T or derives from it.
    /// </summary>
    public static IEnumerable<T> GetAllFields<T>(object obj)
    {
        var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (var type = obj.GetType(); type != null; type = type.BaseType)
            foreach (var field in type.GetFields(flags))
                if (typeof(T).IsAssignableFrom(field.FieldType) && field.GetValue(obj) is T value && ObjectUtil.IsNotNull(value))
                    yield return value;
    }
}
