namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// The routes section of an exercise document.
    /// </summary>
    [System.Serializable]
    public class Routes
    {
        public void Clear()
        {
        }
    }
}
