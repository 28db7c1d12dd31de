using UnityEngine;

namespace TrainingManager.UI
{
    /// <summary>
    /// The advanced vehicle configuration group of the exercise wizard.
    /// </summary>
    public class AdvancedVehicleConfig : MonoBehaviour
    {
    }
}
