using UnityEngine;
using UnityEngine.UI;

namespace TrainingManager.UI
{
    /// <summary>
    /// One option of a parameter toggle group: the value it stands for and its icon.
    /// </summary>
    public class ExerciseToggle : MonoBehaviour
    {
        public ToggleGroupController ToggleGroupController;
        public string ParamName;
        public Image Icon;
    }
}
