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
            public string ID;
            public string Name;
            public string Description;
            /// <summary>
            /// "0" for an exercise of the free type.
            /// </summary>
            public string Type;
            /// <summary>
            /// The student's mark as numeric text: above 0 passed, 0 not passed, below 0 none.
            /// </summary>
            public string Calification;
        }
    }
}
