using UnityEngine.Networking;

namespace TellaDor.Services
{
    /// <summary>
    /// The connection of this simulator to the instructor station; none while it runs alone.
    /// </summary>
    public class NetworkService : INetworkService
    {
        public NetworkConnection Connection { get; set; }
    }
}
