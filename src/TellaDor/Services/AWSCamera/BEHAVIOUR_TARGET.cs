namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// What an overridden behaviour follows.
    /// </summary>
    public enum BEHAVIOUR_TARGET
    {
        VEHICLE,
        PIVOT,
    }
}
