using System;
using System.Collections.Generic;

namespace TrainingManager
{
    /// <summary>
    /// The scripts of one part of the exercise being edited (runtime or user vehicle).
    /// </summary>
    public class TMScriptsManager
    {
        private readonly Func<List<TMScript>> scripts;

        public TMScriptsManager(Func<List<TMScript>> scripts)
        {
            this.scripts = scripts;
        }

        public List<TMScript> GetItems() => scripts();
    }
}
