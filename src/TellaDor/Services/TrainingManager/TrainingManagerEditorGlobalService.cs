using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TrainingManager;
using UnityEngine;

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
            TMRuntimeScriptsManager = new TMScriptsManager(() => exercise.TrainingManagerExercise.RuntimeScripts);
            TMUserVehicleScriptsManager = new TMScriptsManager(() => exercise.TrainingManagerExercise.UserVehicleScripts);
            TMAssetsManager = new TMItemsManager<TMAsset>(a => a.Id, id => Tm.GetAsset(id), a => Tm.AddAsset(a), (s, d) => Tm.ModifyAsset(s, d), id => Tm.RemoveAsset(id));
            TMLogSimAssetsManager = new TMItemsManager<TMLogSimAsset>(a => a.Id, id => Tm.GetLogSimAsset(id), a => Tm.AddLogSimAsset(a), (s, d) => Tm.ModifyLogSimAsset(s, d), id => Tm.RemoveLogSimAsset(id));
            TMPalletsManager = new TMItemsManager<TMPallet>(p => p.Id, id => Tm.GetPallet(id), p => Tm.AddPallet(p), (s, d) => Tm.ModifyPallet(s, d), id => Tm.RemovePallet(id));
            TMSpawnPointsManager = new TMItemsManager<TMSpawnPoint>(p => p.Id, id => Tm.GetSpawnPoint(id), p => Tm.AddSpawnPoint(p), (s, d) => Tm.ModifySpawnPoint(s, d), id => Tm.RemoveSpawnPoint(id));
            TMTriggersManager = new TMItemsManager<TMTrigger>(t => t.Id, id => Tm.GetTrigger(id), t => Tm.AddTrigger(t), (s, d) => Tm.ModifyTrigger(s, d), id => Tm.RemoveTrigger(id));
        }

        private TmExercise Tm => exercise.TrainingManagerExercise;

        public TMScriptsManager TMRuntimeScriptsManager { get; }
        public TMScriptsManager TMUserVehicleScriptsManager { get; }
        public TMItemsManager<TMAsset> TMAssetsManager { get; }
        public TMItemsManager<TMLogSimAsset> TMLogSimAssetsManager { get; }
        public TMItemsManager<TMPallet> TMPalletsManager { get; }
        public TMItemsManager<TMSpawnPoint> TMSpawnPointsManager { get; }
        public TMItemsManager<TMTrigger> TMTriggersManager { get; }

        public IConfiguration Configuration { get; }
        public ILocalizationService Localization { get; }
        public IExerciseTemplate Exercise => exercise;

        /// <summary>
        /// The exercise's folder, which holds its file, its locutions and its scripts.
        /// </summary>
        public string ExercisePath { get; set; }

        /// <summary>
        /// The scripts emptied in the editor, whose files go when the exercise is saved.
        /// </summary>
        public List<string> ScriptsToRemove { get; } = new List<string>();

        public void AddScriptToRemove(string scriptName)
        {
            if (!ScriptsToRemove.Contains(scriptName)) ScriptsToRemove.Add(scriptName);
        }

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

        public List<TMText> GetLocutions() => locutions.Locutions;

        public void DeleteLocution(string alias) => locutions.RemoveLocution(alias);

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

        /// <summary>
        /// Writes the training manager exercise and its locutions into the exercise's folder.
        /// </summary>
        public void SaveExercise()
        {
            Directory.CreateDirectory(ExercisePath);
            TmExercise.SaveFile(Tm, Path.Combine(ExercisePath, "exercise.xml"));
            TMExerciseLocutions.SaveFile(locutions, Path.Combine(ExercisePath, "locutions.xml"));
            Debug.Log("Training manager editor: exercise saved at " + ExercisePath);
        }

        public void SetTrainingManagerEvaluationMode(bool objectives, bool points, bool evaluation)
        {
            exercise.TrainingManagerExercise.EvaluationModeObjetives = objectives;
            exercise.TrainingManagerExercise.EvaluationModePoints = points;
            exercise.TrainingManagerExercise.EvaluationModeEvaluation = evaluation;
        }
    }
}
