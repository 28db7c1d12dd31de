// Stand-in for UnityEngine.Display: one display of the screen's size; Activate is kept (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class Display
    {
        public static Display[] displays { get; } = { new Display() };

        public bool active { get; private set; } = true;

        public void Activate(int width, int height, int refreshRate) => active = true;
    }
}
