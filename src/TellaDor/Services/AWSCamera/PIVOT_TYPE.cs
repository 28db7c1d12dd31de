namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// The kinds of camera pivot.
    /// </summary>
    public enum PIVOT_TYPE
    {
        DRIVING,
        EXTERNAL,
        HEAD_OUT,
        PASSENGER,
        SCENE,
        TRAFFIC,
    }
}
