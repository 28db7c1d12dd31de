using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// A place of the bus a passenger can take, in its pose; a passenger reserves it on the way.
    /// </summary>
    public class Place : MonoBehaviour
    {
        public Pose Pose;

        public Passenger ReservedBy { get; set; }
        public bool IsFree => ReservedBy == null;
    }
}
