// Stand-in for UnityEngine.EventSystems.PointerEventData: the pointer data handed to pointer handlers (engine stand-in, not the engine's code).
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public InputButton button { get; set; }
    }
}
