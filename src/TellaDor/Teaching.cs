namespace TellaDor
{
    /// <summary>
    /// The teaching plan a screen offers.
    /// </summary>
    public class Teaching
    {
        /// <summary>
        /// One course of the plan: its exercises in order.
        /// </summary>
        public class Course
        {
            public string ID;
            public string Name;
            public string Description;
            public Exercises.Exercise[] Exercise;
        }
    }
}
