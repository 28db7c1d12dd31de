namespace TellaDor.Services.SceneryService
{
    public class SceneryParams
    {
        /// <summary>
        /// The sceneries, by the name their scene is loaded with.
        /// </summary>
        public enum TScenery
        {
            DEFAULT = 0
        }
    }
}
