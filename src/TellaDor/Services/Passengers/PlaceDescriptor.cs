using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// A position of a stop where a passenger waits or gets off; the passenger hangs under it.
    /// </summary>
    public class PlaceDescriptor : MonoBehaviour
    {
    }
}
