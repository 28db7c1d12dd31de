// Stand-in for UnityEngine.Screen: a fixed-size screen whose settings are kept (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public static class Screen
    {
        private static Resolution current = new Resolution { width = 1920, height = 1080, refreshRate = 60 };

        public static int width => current.width;
        public static int height => current.height;
        public static Resolution currentResolution => current;
        public static Resolution[] resolutions => new[] { current };
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen) => SetResolution(width, height, fullscreen, 0);
        /// <summary>
        /// The new size applies at once, unlike Unity, which switches at the end of the frame;
        /// resolutions only ever lists this one mode.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            current = new Resolution { width = width, height = height, refreshRate = preferredRefreshRate == 0 ? current.refreshRate : preferredRefreshRate };
            fullScreen = fullscreen;
        }
    }
}
