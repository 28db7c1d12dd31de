namespace TellaDor.Services.VR
{
    /// <summary>
    /// The local axis a cockpit control turns or slides along.
    /// </summary>
    public enum Axis
    {
        X,
        Y,
        Z
    }
}
