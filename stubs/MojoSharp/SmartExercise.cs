// Stand-in for the MojoSharp scripting library's SmartExercise: starting it lets the exercise's update run.
namespace MojoSharp.SmartObjects
{
    public class SmartExercise : SmartObject
    {
        public bool ExerciseUpdateExecute { get; set; }

        public void OnStart() => ExerciseUpdateExecute = true;
    }
}
