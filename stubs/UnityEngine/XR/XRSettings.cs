// Stand-in for UnityEngine.XR.XRSettings: no XR device loads; enabled and the requested device name are kept (engine stand-in, not the engine's code).
namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static bool enabled { get; set; }
        public static string loadedDeviceName { get; private set; } = "";

        /// <summary>No device can be loaded in the stand-in: the loaded device name stays empty ("None" and "" mean none), and the log says so as the engine's XR does.</summary>
        public static void LoadDeviceByName(string deviceName)
        {
            loadedDeviceName = "";
            Debug.LogWarning("XR: device [" + deviceName + "] not loaded: no headset present");
        }
    }
}
