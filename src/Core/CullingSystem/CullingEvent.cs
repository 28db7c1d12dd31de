using UnityEngine;

namespace Core.CullingSystem
{
    /// <summary>
    /// A culling group event together with the camera whose group raised it.
    /// </summary>
    public class CullingEvent
    {
        public Camera camera;
        public CullingGroupEvent @event;

        public CullingEvent(Camera camera, CullingGroupEvent @event)
        {
            this.camera = camera;
            this.@event = @event;
        }
    }
}
