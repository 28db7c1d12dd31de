// Stand-in for UnityEngine.Display: one display of the screen's size; Activate is kept (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class Display
    {
        public static Display[] displays { get; } = { new Display() };
        public static Display main => displays[0];

        public bool active { get; private set; } = true;
        public int renderingWidth => Screen.width;
        public int renderingHeight => Screen.height;
        public int systemWidth => Screen.width;
        public int systemHeight => Screen.height;

        public void Activate() => active = true;
        public void Activate(int width, int height, int refreshRate) => active = true;
        public void SetRenderingResolution(int w, int h) { }
        public static Vector3 RelativeMouseAt(Vector3 inputMouseCoordinates) => inputMouseCoordinates;
    }
}
