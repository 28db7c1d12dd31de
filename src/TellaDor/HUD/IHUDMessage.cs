namespace TellaDor.HUD
{
    /// <summary>
    /// A message shown to the user while something loads or after it failed.
    /// </summary>
    public interface IHUDMessage
    {
        string message { get; set; }
        string icon { get; }
        float hideAt { get; }
    }
}
