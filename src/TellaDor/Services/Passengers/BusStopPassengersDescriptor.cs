using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// A bus stop of the scenery: the collider the bus enters and the direction the stop faces.
    /// </summary>
    public class BusStopPassengersDescriptor : MonoBehaviour
    {
        public Transform busStopCollider;
        public Transform Direction;
    }
}
