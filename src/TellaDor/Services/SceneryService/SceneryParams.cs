namespace TellaDor.Services.SceneryService
{
    public class SceneryParams
    {
        public enum TScenery
        {
            DEFAULT
        }
    }
}
