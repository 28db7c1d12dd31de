using TMPro;
using UnityEngine;

namespace TrainingManager.UI
{
    /// <summary>
    /// One goal row of the wizard's goals page: the goal's title and how many times it must be met.
    /// </summary>
    public class GoalConfController : MonoBehaviour
    {
        public TextMeshProUGUI Title;
        public TMP_InputField Repetitions;
    }
}
