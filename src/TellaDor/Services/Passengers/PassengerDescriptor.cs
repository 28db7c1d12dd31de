using UnityEngine;

namespace TellaDor.Services.Passengers
{
    /// <summary>
    /// A passenger's prefab.
    /// </summary>
    public class PassengerDescriptor : MonoBehaviour
    {
    }
}
