using System.Linq;
using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// The places of the bus under it: hands a boarding passenger a free one.
    /// </summary>
    public class PlaceManager : MonoBehaviour
    {
        /// <summary>
        /// The closest free seat; with every seat taken, the closest free place.
        /// </summary>
        public Place GetBetterPlace(Vector3 origin)
        {
            return Closest(origin, true) ?? GetClosestPlace(origin);
        }

        /// <summary>
        /// The closest free place of any pose, or null when all are taken.
        /// </summary>
        public Place GetClosestPlace(Vector3 origin)
        {
            return Closest(origin, false);
        }

        private Place Closest(Vector3 origin, bool seatsOnly)
        {
            return GetComponentsInChildren<Place>()
                .Where(p => p.IsFree && (!seatsOnly || p.Pose == Pose.Seated))
                .OrderBy(p => Vector3.Distance(origin, p.transform.position))
                .FirstOrDefault();
        }
    }
}
