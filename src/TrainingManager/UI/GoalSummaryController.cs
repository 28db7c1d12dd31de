using TMPro;
using UnityEngine;

namespace TrainingManager.UI
{
    /// <summary>
    /// One row of the wizard's summary for a goal or an infraction: its title and its repetitions
    /// or points.
    /// </summary>
    public class GoalSummaryController : MonoBehaviour
    {
        public TextMeshProUGUI Title;
        public TextMeshProUGUI Repetitions;
    }
}
