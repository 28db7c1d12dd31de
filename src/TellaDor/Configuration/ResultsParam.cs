namespace TellaDor.Configuration
{
    /// <summary>
    /// A parameter of the exercise's results as the results menu highlights it: its title,
    /// description and icon (localisation keys and a sprite name).
    /// </summary>
    public class ResultsParam
    {
        public string Title;
        public string Description;
        public string Icon;
    }
}
