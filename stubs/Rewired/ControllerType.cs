// Stand-in for Rewired's ControllerType: the kinds of controller a map belongs to.
namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Mouse,
        Joystick,
        Custom
    }
}
