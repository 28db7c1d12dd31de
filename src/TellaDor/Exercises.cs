namespace TellaDor
{
    /// <summary>
    /// The list of exercises a screen offers.
    /// </summary>
    public class Exercises
    {
    }
}
