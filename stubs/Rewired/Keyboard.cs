// Stand-in for Rewired's keyboard controller: key states set by the host's input script or a test.
using Rewired.Platforms.Windows;

namespace Rewired
{
    public class Keyboard
    {
        public bool GetKeyDown(WindowsKeyboardKeyCode key) { var v = ReInput.Key(key); return v.current != 0f && v.previous == 0f; }
    }
}
