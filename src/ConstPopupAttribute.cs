using System;
using UnityEngine;

/// <summary>
/// Inspector popup listing the constants of a class (the data bus slots) for an int field.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ConstPopupAttribute : PropertyAttribute
{
    public readonly Type Type;

    public ConstPopupAttribute(Type type)
    {
        Type = type;
    }
}
