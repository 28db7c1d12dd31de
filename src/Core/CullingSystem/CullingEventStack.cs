using System.Collections.Generic;
using UnityEngine;

namespace Core.CullingSystem
{
    /// <summary>
    /// Holds culling events until the manager's Update applies them; IsFull tells when the
    /// capacity given at construction is reached.
    /// </summary>
    public class CullingEventStack
    {
        private readonly int size;
        private readonly Stack<CullingEvent> events;

        public CullingEventStack(int size)
        {
            this.size = size;
            events = new Stack<CullingEvent>(size);
        }

        public bool IsFull()
        {
            return events.Count >= size;
        }

        public bool Any()
        {
            return events.Count > 0;
        }

        public void Push(Camera camera, CullingGroupEvent cullingGroupEvent)
        {
            Push(new CullingEvent(camera, cullingGroupEvent));
        }

        public void Push(CullingEvent cullingEvent)
        {
            events.Push(cullingEvent);
        }

        public CullingEvent Pop()
        {
            return events.Pop();
        }
    }
}
