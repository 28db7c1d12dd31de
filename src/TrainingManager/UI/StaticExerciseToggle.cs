/*
 * Binds one Toggle to the exercise parameter named by ParamName, stored as the value ACTIVATE or
 * DEACTIVATE.
 */
using TellaDor;
using TellaDor.Services;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.UI
{
    [RequireComponent(typeof(Toggle))]
    public class StaticExerciseToggle : MonoBehaviour
    {
        public string ParamName;

        private ITrainingManagerEditorGlobalService _tmService;

        [Inject]
        private void Construct(ITrainingManagerEditorGlobalService tgc)
        {
            _tmService = tgc;
            _tmService.OnLoadExerciseTemplateSuccess += HandleOnLoadExerciseTemplateSuccess;
        }

        private void OnDestroy()
        {
            _tmService.OnLoadExerciseTemplateSuccess -= HandleOnLoadExerciseTemplateSuccess;
        }

        private void HandleOnLoadExerciseTemplateSuccess()
        {
            IExerciseTemplate template = _tmService.Exercise;
            // The key match ignores case. The toggle is on only for the value ACTIVATE in any
            // casing, and a missing parameter leaves the toggle as it was.
            TellaDor.Configuration.Param param = template.Parameters.FirstOrDefault(x => x.key.Equals(ParamName, System.StringComparison.OrdinalIgnoreCase));
            if (param != null)
                GetComponent<Toggle>().isOn = param.value.Equals("ACTIVATE", System.StringComparison.OrdinalIgnoreCase);
        }

        public void HandleToggleEvent(bool selected)
        {
            // Both states are written, with off stored as DEACTIVATE.
            _tmService.AddExerciseParam(ParamName, selected ? "ACTIVATE" : "DEACTIVATE");
        }
    }
}
