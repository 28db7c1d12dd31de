using System;
using System.Collections.Generic;
using UnityEngine;

namespace TrainingManager.UI
{
    /// <summary>
    /// The wizard's goals page: the goal rows configured on it, and an event when a row is added or
    /// edited and when one is deleted.
    /// </summary>
    public class GoalsConfigController : MonoBehaviour
    {
        public event Action<GameObject> GoalEdited;
        public event Action<GameObject> GoalDeleted;

        public List<GameObject> GoalList { get; } = new List<GameObject>();

        /// <summary>
        /// A row not yet listed is added.
        /// </summary>
        public void EditGoal(GameObject goal)
        {
            if (!GoalList.Contains(goal)) GoalList.Add(goal);
            GoalEdited?.Invoke(goal);
        }

        public void DeleteGoal(GameObject goal)
        {
            GoalList.Remove(goal);
            GoalDeleted?.Invoke(goal);
        }
    }
}
