using System.Collections.Generic;
using TrainingManager;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// The training manager across scenes: the run options and goals of the training manager
    /// exercise being played, the context's current exercise. Cleared when its scene ends, it
    /// reads them again from the context when next asked.
    /// </summary>
    public class TrainingManagerGlobalService : ITrainingManagerGlobalService
    {
        [Inject] private IContextService context = null;

        private TmExercise exercise;

        private TmExercise Exercise => exercise ?? (exercise = context.CurrentExerciseConfiguration.TrainingManagerExercise);

        public Options GetOptions() => Exercise.Options;

        public List<TMGoal> GetObjectives() => Exercise.Goals;

        public void Clear()
        {
            exercise = null;
        }
    }
}
