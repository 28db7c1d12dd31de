/*
 * Serializable Unity event that carries a toggle group controller.
 */
namespace TrainingManager.UI
{
    [System.Serializable]
    public class ToggleGroupEvent : UnityEngine.Events.UnityEvent<ToggleGroupController>
    {
    }
}
