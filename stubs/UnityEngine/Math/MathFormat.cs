// Stand-in helper for the UnityEngine math types' ToString (engine stand-in, not the engine's code).
using System;
using System.Globalization;

namespace UnityEngine
{
    internal static class MathFormat
    {
        public static string Join(string format, IFormatProvider provider, string defaultFormat, params float[] values)
        {
            if (string.IsNullOrEmpty(format)) format = defaultFormat;
            if (provider == null) provider = CultureInfo.InvariantCulture;
            var parts = new string[values.Length];
            for (int i = 0; i < values.Length; i++) parts[i] = values[i].ToString(format, provider);
            return "(" + string.Join(", ", parts) + ")";
        }
    }
}
