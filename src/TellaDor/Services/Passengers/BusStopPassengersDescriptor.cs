using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// A bus stop of the scenery: the collider the bus enters, the direction the stop faces and
    /// the margin of its area around the bus.
    /// </summary>
    public class BusStopPassengersDescriptor : PassengersDescriptor
    {
        public Transform busStopCollider;
        public Transform Direction;
        public Vector3 marginBusStopArea;
        public Bounds busStopBounds;
    }
}
