using System;

namespace TellaDor.Services
{
    /// <summary>
    /// The training manager editor's exercise: the template being edited, its parameters and
    /// evaluation modes; listeners hear when an exercise is loaded or a new one begins.
    /// </summary>
    public interface ITrainingManagerEditorGlobalService
    {
        event Action OnLoadExerciseTemplateSuccess;
        event Action OnNewExercise;
        IExerciseTemplate Exercise { get; }
        void AddExerciseParam(string key, string value);
        void AddExerciseParam(string key, string value, bool shared);
        string[] GetParamValues(string key);
        void SetTrainingManagerEvaluationMode(bool objectives, bool points, bool evaluation);
    }
}
