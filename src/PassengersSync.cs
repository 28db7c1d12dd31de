using UnityEngine.Networking;

/// <summary>
/// Replicates whether a passenger is on board.
/// </summary>
public class PassengersSync : NetworkBehaviour
{
    public struct PassengerStatus
    {
        public bool status;
    }
}
