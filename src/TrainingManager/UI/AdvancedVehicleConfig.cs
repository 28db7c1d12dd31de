using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace TrainingManager.UI
{
    /// <summary>
    /// The advanced vehicle configuration group of the exercise wizard: its title, the panel of
    /// its option toggles and an event when one of them changes.
    /// </summary>
    public class AdvancedVehicleConfig : MonoBehaviour
    {
        public GameObject ChildPanel;
        public TextMeshProUGUI TitleText;
        public UnityEvent<AdvancedVehicleConfig> OnToggleValueChanged = new UnityEvent<AdvancedVehicleConfig>();
    }
}
