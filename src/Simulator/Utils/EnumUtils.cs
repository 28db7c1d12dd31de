using System;
using System.Collections.Generic;
using System.Linq;

namespace Simulator.Utils
{
    public static class EnumUtils
    {
        /// <summary>
        /// The enum's values in numeric order.
        /// </summary>
        public static IEnumerable<T> GetValues<T>() where T : Enum
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
