namespace TellaDor.Services
{
    /// <summary>
    /// A scenery scene finished loading.
    /// </summary>
    public delegate void SceneryLoaded(string sceneName);
}
