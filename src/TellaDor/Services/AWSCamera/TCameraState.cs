namespace TellaDor.Services.AWSCamera
{
    /// <summary>
    /// The camera state a pivot type stands for.
    /// </summary>
    public enum TCameraState
    {
        DRIVING,
        CINEMATIC,
        EXTERNAL,
        SCENE,
        TRAFFIC,
        PASSENGER,
    }
}
