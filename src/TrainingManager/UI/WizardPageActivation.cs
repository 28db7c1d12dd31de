/*
 * Serializable Unity event that carries a wizard page's activation flag.
 */
namespace TrainingManager.UI
{
    [System.Serializable]
    public class WizardPageActivation : UnityEngine.Events.UnityEvent<bool>
    {
    }
}
