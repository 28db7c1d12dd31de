// Stand-in for UnityEngine.GL: immediate-mode drawing calls are accepted and do nothing (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public static class GL
    {
        public const int QUADS = 7;
        public const int LINES = 1;
        public const int LINE_STRIP = 2;

        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { }
        public static void Color(Color c) { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }
}
