using System;
using System.Collections.Generic;
using UnityEngine;

namespace TrainingManager.UI
{
    /// <summary>
    /// The wizard's infractions page: the infraction rows configured on it, and an event when a row
    /// is added or edited and when one is deleted.
    /// </summary>
    public class InfractionsConfigController : MonoBehaviour
    {
        public event Action<GameObject> InfractionEdited;
        public event Action<GameObject> InfractionDeleted;

        public List<GameObject> InfractionList { get; } = new List<GameObject>();

        /// <summary>
        /// A row not yet listed is added.
        /// </summary>
        public void EditInfraction(GameObject infraction)
        {
            if (!InfractionList.Contains(infraction)) InfractionList.Add(infraction);
            InfractionEdited?.Invoke(infraction);
        }

        public void DeleteInfraction(GameObject infraction)
        {
            InfractionList.Remove(infraction);
            InfractionDeleted?.Invoke(infraction);
        }
    }
}
