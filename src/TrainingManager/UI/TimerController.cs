using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.UI
{
    /// <summary>
    /// The exercise's time limit: its toggle is on when the exercise has a session time.
    /// </summary>
    public class TimerController : MonoBehaviour
    {
        public Toggle TimerToggle;

        private ITrainingManagerEditorGlobalService _tmService;

        [Inject]
        private void Construct(ITrainingManagerEditorGlobalService tmService)
        {
            _tmService = tmService;
        }

        public void CheckToggle()
        {
            TimerToggle.isOn = _tmService.Exercise != null && _tmService.Exercise.ExerciseTime > 0;
        }
    }
}
