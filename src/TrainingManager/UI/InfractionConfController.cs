using TMPro;
using UnityEngine;

namespace TrainingManager.UI
{
    /// <summary>
    /// One infraction row of the wizard's infractions page: the infraction chosen and the points it
    /// costs.
    /// </summary>
    public class InfractionConfController : MonoBehaviour
    {
        public TMP_Dropdown InfractionDropdown;
        public TMP_InputField Points;
    }
}
