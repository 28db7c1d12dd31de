namespace TellaDor.Services
{
    /// <summary>
    /// The instructor's camera views.
    /// </summary>
    public enum CAMERA_TYPES
    {
        FREE_CAMERA,
        DRIVING_CAMERA,
        EXTERNAL_CAMERA,
    }
}
