using TMPro;
using UnityEngine;

namespace TellaDor.HUD
{
    /// <summary>
    /// One slot of the goals panel: the goal's name and its count against the repetitions it
    /// needs, e.g. "1/3".
    /// </summary>
    public class GoalElement : MonoBehaviour
    {
        public TMP_Text goalName;
        public TMP_Text goalValue;

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public void SetGoalName(string name)
        {
            goalName.text = name;
        }

        public void SetGoalValue(int current, int goal)
        {
            goalValue.text = current + "/" + goal;
        }
    }
}
