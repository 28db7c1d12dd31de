// Stand-in for the MojoSharp scripting library's objectives: declared by alias with the repetitions they need.
using System.Collections.Generic;

namespace MojoSharp.Context
{
    public class Objectives
    {
        private readonly Dictionary<string, Objective> objectives = new Dictionary<string, Objective>();

        public void Declare(string alias, int repetitions) => objectives[alias] = new Objective(alias, repetitions);

        public Objective GetValue(string alias) => objectives.TryGetValue(alias, out var objective) ? objective : null;
    }
}
