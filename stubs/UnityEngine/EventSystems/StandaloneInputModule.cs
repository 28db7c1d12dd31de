// Stand-in for UnityEngine.EventSystems.StandaloneInputModule: keeps its axis and button names; pointer and key input reach the UI through the stand-in calls, not through it (engine stand-in, not the engine's code).
namespace UnityEngine.EventSystems
{
    public class StandaloneInputModule : BaseInputModule
    {
        [field: SerializeField] public string horizontalAxis { get; set; } = "Horizontal";
        [field: SerializeField] public string verticalAxis { get; set; } = "Vertical";
        [field: SerializeField] public string submitButton { get; set; } = "Submit";
        [field: SerializeField] public string cancelButton { get; set; } = "Cancel";
        [field: SerializeField] public float inputActionsPerSecond { get; set; } = 10f;
        [field: SerializeField] public float repeatDelay { get; set; } = 0.5f;
        [field: SerializeField] public bool forceModuleActive { get; set; }
    }
}
