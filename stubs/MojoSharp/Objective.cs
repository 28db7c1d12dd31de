// Stand-in for the MojoSharp scripting library's objective: an alias and the repetitions it needs.
namespace MojoSharp.Context
{
    public class Objective
    {
        public string Alias { get; }
        public int Repetitions { get; }

        public Objective(string alias, int repetitions)
        {
            Alias = alias;
            Repetitions = repetitions;
        }
    }
}
