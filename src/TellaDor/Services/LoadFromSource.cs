namespace TellaDor.Services
{
    /// <summary>
    /// Where the scenery scenes are loaded from: their bundles, or the scenes built in.
    /// </summary>
    public enum LoadFromSource
    {
        Bundle,
        BuildScenes
    }
}
