using System;
using System.Collections.Generic;
using System.Linq;
using TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>
    /// Holds the exercise the training manager editor works on: its template, its parameters,
    /// its locutions (title and description are locution aliases) and its preview image.
    /// </summary>
    public class TrainingManagerEditorGlobalService : ITrainingManagerEditorGlobalService
    {
        private ExerciseTemplate exercise;
        private TMExerciseLocutions locutions = new TMExerciseLocutions();

        public event Action OnLoadExerciseTemplateSuccess;
        public event Action OnNewExercise;

        public TrainingManagerEditorGlobalService(IConfiguration configuration, ILocalizationService localization)
        {
            Configuration = configuration;
            Localization = localization;
        }

        public IConfiguration Configuration { get; }
        public ILocalizationService Localization { get; }
        public IExerciseTemplate Exercise => exercise;

        /// <summary>
        /// The preview image of the exercise, or null when it has none.
        /// </summary>
        public string ImagePath { get; set; }

        public string Title
        {
            get => exercise.Title;
            set => exercise.Title = value;
        }

        public string Description
        {
            get => exercise.Description;
            set => exercise.Description = value;
        }

        /// <summary>
        /// Starts an empty exercise.
        /// </summary>
        public void NewExercise()
        {
            exercise = new ExerciseTemplate();
            locutions = new TMExerciseLocutions();
            ImagePath = null;
            OnNewExercise?.Invoke();
        }

        /// <summary>
        /// Edits a loaded exercise with its locutions.
        /// </summary>
        public void LoadExercise(ExerciseTemplate template, TMExerciseLocutions exerciseLocutions)
        {
            exercise = template;
            locutions = exerciseLocutions;
            OnLoadExerciseTemplateSuccess?.Invoke();
        }

        public TMText GetLocution(string alias) => locutions.GetLocution(alias);

        public void AddOrModifyExerciseLocution(string alias, string text)
        {
            TMText locution = locutions.GetLocution(alias);
            if (locution == null)
                locutions.AddLocution(new TMText { Alias = alias, Text = text });
            else
                locution.Text = text;
        }

        public string GetImagePath() => ImagePath;

        public void AddExerciseParam(string key, string value) => AddExerciseParam(key, value, true);

        /// <summary>
        /// A shared key holds one value, the last one chosen; other keys gather every value given.
        /// </summary>
        public void AddExerciseParam(string key, string value, bool shared)
        {
            List<Param> parameters = exercise.Parameters.ToList();
            Param param = parameters.FirstOrDefault(p => p.key == key);
            if (param == null)
            {
                param = new Param { key = key };
                parameters.Add(param);
            }
            param.value = value;
            if (shared) param.values.Clear();
            if (!param.values.Contains(value)) param.values.Add(value);
            exercise.Parameters = parameters.ToArray();
        }

        /// <summary>
        /// The values the simulator offers for the parameter, or null when it offers none.
        /// </summary>
        public string[] GetParamValues(string key)
        {
            return Configuration.OriginalSimParametersDB.GetParamByID(key)?.Values.Select(v => v.Value).ToArray();
        }

        public void SetTrainingManagerEvaluationMode(bool objectives, bool points, bool evaluation)
        {
            exercise.TrainingManagerExercise.EvaluationModeObjetives = objectives;
            exercise.TrainingManagerExercise.EvaluationModePoints = points;
            exercise.TrainingManagerExercise.EvaluationModeEvaluation = evaluation;
        }
    }
}
