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

        /// <summary>
        /// A simulator announced itself (the last one and all known, by address), or one at an
        /// address went away.
        /// </summary>
        event System.Action<SimulatorNetSession, System.Collections.Generic.Dictionary<string, SimulatorNetSession>> OnSimulationSessionReceived;
        event System.Action<string> OnSimulationSessionDeleted;
    }
}
