using UnityEngine.Networking;

namespace TellaDor.Services
{
    public interface INetworkService
    {
        NetworkConnection Connection { get; set; }
    }
}
