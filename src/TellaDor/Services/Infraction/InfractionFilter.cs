using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// Scriptable object with the infractions that apply in an exercise
    /// </summary>
    public class InfractionFilter : ScriptableObject
    {
        /// <summary>
        /// List of all infractions that will applicate in the exercise
        /// </summary>
        public List<InfractionId> ApplicableInfractions;
    }
}
