using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    public interface INetworkService
    {
        NetworkConnection Connection { get; set; }
        bool IsConnected();
        bool IsHost();
        GameObject GetRegisteredGameObject(NetworkHash128 assetId);
        void SetSimulationAddress(string address, int port);
        void StartHost();
        void StartClient();
    }
}
