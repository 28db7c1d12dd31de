/*
 * Mirrors the exercise's three evaluation modes (objectives, points, evaluation) in three toggles.
 * Every toggle change is written back to the service as the full set of three flags. Template
 * loads are cached in private fields that Awake uses to seed the toggles. Refresh instead reads
 * the loaded exercise directly and suspends the listeners, so its own assignments are not echoed
 * back to the service.
 */
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.UI
{
    public class StaticExerciseObjetiveController : MonoBehaviour
    {
        public Toggle Objectives;
        public Toggle Points;
        public Toggle Evaluation;


        private ITrainingManagerEditorGlobalService _tmService;
        private bool _objetiveState;
        private bool _pointState;
        private bool _evaluationState;

        private void Awake()
        {
            Assert.IsNotNull(Objectives, "Missing Objetives switch gameobject");
            Assert.IsNotNull(Points, "Missing Points switch gameobject");
            Assert.IsNotNull(Evaluation, "Missing Evaluation switch gameobject");

            // Listeners are added before the cached states are assigned, so any assignment that
            // changes a toggle's value goes through HandleToggleEvent.
            AddTogglesListeners();

            Objectives.isOn = _objetiveState;
            Points.isOn = _pointState;
            Evaluation.isOn = _evaluationState;
        }

        [Inject]
        private void Construct(ITrainingManagerEditorGlobalService tgc)
        {
            _tmService = tgc;
            _tmService.OnLoadExerciseTemplateSuccess += HandleOnLoadExerciseTemplateSuccess;
        }

        /// <summary>
        /// Only caches the flags; the toggles are set from these fields in Awake, not here.
        /// </summary>
        private void HandleOnLoadExerciseTemplateSuccess()
        {
            _objetiveState = _tmService.Exercise.TrainingManagerExercise.EvaluationModeObjetives;
            _pointState = _tmService.Exercise.TrainingManagerExercise.EvaluationModePoints;
            _evaluationState = _tmService.Exercise.TrainingManagerExercise.EvaluationModeEvaluation;
        }

        public void Refresh()
        {
            if (ObjectUtil.IsNull(_tmService.Exercise)) return;
            // Listeners come off before isOn is assigned, so loading values does not call
            // SetTrainingManagerEvaluationMode. They are re-added afterwards.
            DestroyTogglesListeners();

            Objectives.isOn = _tmService.Exercise.TrainingManagerExercise.EvaluationModeObjetives;
            Points.isOn = _tmService.Exercise.TrainingManagerExercise.EvaluationModePoints;
            Evaluation.isOn = _tmService.Exercise.TrainingManagerExercise.EvaluationModeEvaluation;

            AddTogglesListeners();
        }

        public void HandleToggleEvent(bool selected)
        {
            // The argument is ignored; all three toggles are read, so each call sends the complete
            // combination.
            _tmService.SetTrainingManagerEvaluationMode(Objectives.isOn, Points.isOn, Evaluation.isOn);
        }

        private void OnDestroy()
        {
            _tmService.OnLoadExerciseTemplateSuccess -= HandleOnLoadExerciseTemplateSuccess;
            DestroyTogglesListeners();
        }

        private void AddTogglesListeners()
        {
            Objectives.onValueChanged.AddListener(HandleToggleEvent);
            Points.onValueChanged.AddListener(HandleToggleEvent);
            Evaluation.onValueChanged.AddListener(HandleToggleEvent);
        }

        private void DestroyTogglesListeners()
        {
            Objectives.onValueChanged.RemoveListener(HandleToggleEvent);
            Points.onValueChanged.RemoveListener(HandleToggleEvent);
            Evaluation.onValueChanged.RemoveListener(HandleToggleEvent);
        }
    }
}
