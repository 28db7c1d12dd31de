// Stand-in for UnityEngine.XR.XRSettings: no XR device loads; enabled and the requested device name are kept (engine stand-in, not the engine's code).
namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static bool enabled { get; set; }
        public static bool isDeviceActive => false;
        public static string loadedDeviceName { get; private set; } = "";
        public static string[] supportedDevices => new string[0];
        public static float eyeTextureResolutionScale { get; set; } = 1f;
        public static float renderViewportScale { get; set; } = 1f;
        public static bool showDeviceView { get; set; } = true;
        public static int eyeTextureWidth => 0;
        public static int eyeTextureHeight => 0;

        /// <summary>No device can be loaded in the stand-in: the loaded device name stays empty ("None" and "" mean none), and the log says so as the engine's XR does.</summary>
        public static void LoadDeviceByName(string deviceName)
        {
            loadedDeviceName = "";
            Debug.LogWarning("XR: device [" + deviceName + "] not loaded: no headset present");
        }
        public static void LoadDeviceByName(string[] prioritizedDeviceNameList) => loadedDeviceName = "";
    }
}
