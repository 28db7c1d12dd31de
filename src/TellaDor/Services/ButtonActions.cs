namespace TellaDor.Services
{
    /// <summary>
    /// Button action ids of the camera and mouse controls.
    /// </summary>
    public static class ButtonActions
    {
        public const int CAMERA_LEFT = 700;
        public const int CAMERA_RIGHT = 701;
        public const int CAMERA_UP = 702;
        public const int CAMERA_DOWN = 703;
        public const int MOUSE_LEFT_BUTTON = 704;
        public const int ACTION_ACCELERATE = 705;
    }
}
