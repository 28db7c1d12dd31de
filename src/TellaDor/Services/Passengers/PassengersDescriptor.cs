using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// The positions where passengers wait to board and where they get off.
    /// </summary>
    public class PassengersDescriptor : MonoBehaviour
    {
        public List<PlaceDescriptor> boardPassengers = new List<PlaceDescriptor>();
        public List<PlaceDescriptor> unboardPassengers = new List<PlaceDescriptor>();
    }
}
