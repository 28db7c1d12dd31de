// Stand-in for Rewired's Windows keyboard key codes; only the named keys the code uses, other codes are cast from numbers.
namespace Rewired.Platforms.Windows
{
    public enum WindowsKeyboardKeyCode
    {
        None = 0,
        S = 83,
        T = 84,
        U = 85,
        V = 86,
        W = 87,
        F9 = 120,
    }
}
