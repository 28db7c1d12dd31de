// Stand-in for UnityEngine.CullingGroupEvent: one sphere's new visibility and distance band (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public struct CullingGroupEvent
    {
        public int index { get; }
        public bool isVisible { get; }
        public int currentDistance { get; }

        internal CullingGroupEvent(int index, bool isVisible, int currentDistance)
        {
            this.index = index;
            this.isVisible = isVisible;
            this.currentDistance = currentDistance;
        }
    }
}
