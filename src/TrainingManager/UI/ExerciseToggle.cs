using UnityEngine;
using UnityEngine.UI;

namespace TrainingManager.UI
{
    /// <summary>
    /// One option of a parameter toggle group: the value it stands for, its icon and its label.
    /// </summary>
    public class ExerciseToggle : MonoBehaviour
    {
        public ToggleGroupController ToggleGroupController;
        public string ParamName;
        public Image Icon;
        public TMPro.TextMeshProUGUI Label;
    }
}
