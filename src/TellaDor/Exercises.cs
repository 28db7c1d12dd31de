namespace TellaDor
{
    /// <summary>
    /// The list of exercises a screen offers.
    /// </summary>
    public class Exercises
    {
        /// <summary>
        /// One exercise of the list.
        /// </summary>
        public class Exercise
        {
        }
    }
}
