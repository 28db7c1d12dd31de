namespace TellaDor.Services
{
    /// <summary>
    /// Error groups that a scene service reports when its initialization fails (as ServiceFailed).
    /// </summary>
    public static class ServiceFailedCode
    {
        public const int CODE_SERVICE_IN_SCENE_ALREADY_INSTANCED = 19;
        public const int CODE_PARAMETER_NULL = 19;
    }
}
