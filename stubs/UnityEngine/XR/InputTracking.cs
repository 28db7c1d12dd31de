// Stand-in for UnityEngine.XR.InputTracking (legacy XR): recentering is counted; no tracked pose changes (engine stand-in, not the engine's code).
namespace UnityEngine.XR
{
    public static class InputTracking
    {
        internal static int recenterCount;
        public static void Recenter() => recenterCount++;
    }
}
