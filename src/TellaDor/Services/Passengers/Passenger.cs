using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// The logic of a passenger (its FSM sits beside it): holds the one place it has reserved.
    /// </summary>
    public class Passenger : MonoBehaviour, IPassenger
    {
        public Place Place { get; private set; }

        /// <summary>
        /// Takes the place, giving up the one held before.
        /// </summary>
        public void ReservePlace(Place place)
        {
            ReleasePlace();
            Place = place;
            place.ReservedBy = this;
        }

        public void ReleasePlace()
        {
            if (Place != null && Place.ReservedBy == this) Place.ReservedBy = null;
            Place = null;
        }
    }
}
