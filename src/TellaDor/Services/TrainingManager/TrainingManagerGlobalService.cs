using System.Collections.Generic;
using TrainingManager;
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// The training manager across scenes: the run options and goals of the training manager
    /// exercise of the exercise being played (the context's current exercise), taken when first
    /// asked for and kept until the scene that played it clears them. An exercise without one
    /// runs with the default options (goals shown, infraction counter and popups on) and no goals.
    /// </summary>
    public class TrainingManagerGlobalService : ITrainingManagerGlobalService
    {
        [Inject] private IContextService context;

        private TmExercise exercise;
        private bool? displayObjectives;

        private TmExercise Exercise => exercise ?? (exercise = context.CurrentExerciseConfiguration?.TrainingManagerExercise);

        public Options GetOptions()
        {
            return Exercise?.Options ?? new Options();
        }

        public List<TMGoal> GetObjectives()
        {
            return Exercise?.Goals ?? new List<TMGoal>();
        }

        /// <summary>
        /// The goals are on show from the start when the options say so.
        /// </summary>
        public bool GetDisplayObjectives()
        {
            if (displayObjectives == null) displayObjectives = GetOptions().ShowGoalsAtStart;
            return displayObjectives.Value;
        }

        public void Clear()
        {
            exercise = null;
            displayObjectives = null;
        }
    }
}
