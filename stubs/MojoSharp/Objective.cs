// Stand-in for the MojoSharp scripting library's objective: an alias, the repetitions it needs (its goal value) and how many
// the exercise script has counted so far (no interpreter counts them here).
namespace MojoSharp.Context
{
    public class Objective
    {
        public string Alias { get; }
        public int Repetitions { get; }
        public int CurrentValue { get; set; }
        public int GoalValue => Repetitions;

        public Objective(string alias, int repetitions)
        {
            Alias = alias;
            Repetitions = repetitions;
        }
    }
}
