// Stand-in for UnityEngine.SystemInfo: fixed values for a headless machine with no graphics device (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>
        /// Counts the memory the .NET garbage collector may use, which can be lower than the
        /// physical memory Unity reports here.
        /// </summary>
        public static int systemMemorySize => (int)(System.GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static int graphicsMemorySize => 0;
        public static string graphicsDeviceName => "Null Device";
        public static string graphicsDeviceVersion => "NULL 1.0 [1.0]";
        public static Rendering.GraphicsDeviceType graphicsDeviceType => Rendering.GraphicsDeviceType.Null;
        public static int graphicsShaderLevel => 0;
        public static bool graphicsMultiThreaded => false;
        public static bool supportsShadows => false;
        public static bool supportsInstancing => false;
        public static bool supportsImageEffects => false;
        public static bool supportsComputeShaders => false;
        public static bool supportsCubemapArrayTextures => false;
        public static bool supports2DArrayTextures => false;
        public static bool supports3DTextures => false;
        public static bool supports3DRenderTextures => false;
        public static int supportedRenderTargetCount => 1;
        public static bool usesReversedZBuffer => false;
        public static Rendering.CopyTextureSupport copyTextureSupport => Rendering.CopyTextureSupport.None;
    }
}
