namespace TellaDor.Exceptions
{
    /// <summary>
    /// Error groups of the camera services, as reported through OnServiceFailed and JALTALORException.
    /// </summary>
    public static class ExceptionCode
    {
        public const int CAMERA_SERVICE_SET_IN_STARTUP = 10;
        public const int CAMERA_LOGIC_COMPONENT_NOT_FOUND = 11;
    }
}
