// Stand-in for UnityEngine.EventSystems.AbstractEventData and BaseEventData (engine stand-in, not the engine's code).
namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData
    {
    }

    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem system;
        public BaseEventData(EventSystem eventSystem) { system = eventSystem; }
    }
}
