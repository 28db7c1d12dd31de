using Perception.Awareness;
using UnityEngine;

namespace Perception.Stimulus
{
    /// <summary>
    /// A bus stop seen by the vehicle: its collider transform, measured like any sight stimulus.
    /// </summary>
    public class BusStopStimulus : SightStimulus
    {
        public BusStopStimulus(Transform t, IAwareness awareness) : base(t, awareness, Type.BusStop)
        {
        }
    }
}
