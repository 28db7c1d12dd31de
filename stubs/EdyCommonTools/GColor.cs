// Stand-in for the vehicle physics package's common tools GColor: named colours for charts and gizmos.
using UnityEngine;

namespace EdyCommonTools
{
    public static class GColor
    {
        public static Color yellow => Color.yellow;
        public static Color cyan => Color.cyan;
        public static Color red => Color.red;
        public static Color green => Color.green;
    }
}
