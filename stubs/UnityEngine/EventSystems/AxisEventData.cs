// Stand-in for UnityEngine.EventSystems.AxisEventData (engine stand-in, not the engine's code).
namespace UnityEngine.EventSystems
{
    public class AxisEventData : BaseEventData
    {
        public AxisEventData(EventSystem eventSystem) : base(eventSystem) { }
    }
}
