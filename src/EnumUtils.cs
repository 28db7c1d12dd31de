using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Enum helpers for the lane masks: a mask holds one bit per enum value, the bit at the value's
/// index, so -1 holds them all.
/// </summary>
public static class EnumUtils
{
    public static bool HasValue(this Enum mask, object value)
    {
        return (Convert.ToInt64(mask) & (1L << Convert.ToInt32(value))) != 0;
    }

    /// <summary>
    /// The enum's values in numeric order.
    /// </summary>
    public static IEnumerable<T> GetValues<T>() where T : Enum
    {
        return Enum.GetValues(typeof(T)).Cast<T>();
    }
}
