namespace TellaDor.Services
{
    /// <summary>
    /// Axis action ids of the camera and mouse controls.
    /// </summary>
    public static class InputActionAxis
    {
        public const int CAMERA_MOUSE_X = 710;
        public const int CAMERA_MOUSE_Y = 711;
        public const int CAMERA_MOVE = 712;
        public const int CAMERA_STRAFE = 713;
        public const int MOUSE_SCROLL = 714;
    }
}
