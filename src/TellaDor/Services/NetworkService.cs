using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services
{
    /// <summary>
    /// The connection between the trainee's simulator and the instructor's station: the
    /// trainee's simulator is the host (its server listens at the simulation address and its own
    /// client is joined to it), the instructor's station connects to it. None while it runs alone.
    /// </summary>
    public class NetworkService : INetworkService
    {
        private string address;
        private int port;

        public NetworkConnection Connection { get; set; }

        /// <summary>
        /// The tree has no discovery of the simulators on the network: none is ever announced.
        /// </summary>
        public event System.Action<SimulatorNetSession, System.Collections.Generic.Dictionary<string, SimulatorNetSession>> OnSimulationSessionReceived { add { } remove { } }
        public event System.Action<string> OnSimulationSessionDeleted { add { } remove { } }

        public bool IsConnected()
        {
            return Connection != null;
        }

        public bool IsHost()
        {
            return NetworkServer.active;
        }

        public GameObject GetRegisteredGameObject(NetworkHash128 assetId)
        {
            return ClientScene.prefabs.TryGetValue(assetId, out var prefab) ? prefab : null;
        }

        /// <summary>
        /// The trainee's simulator that this station serves or joins.
        /// </summary>
        public void SetSimulationAddress(string address, int port)
        {
            this.address = address;
            this.port = port;
        }

        /// <summary>
        /// Listens for the instructor's station; if it cannot, the simulator runs alone.
        /// </summary>
        public void StartHost()
        {
            if (!NetworkServer.Listen(address, port)) return;
            Connection = ClientScene.ConnectLocalServer().connection;
            Debug.Log("Simulation listening at " + address + ":" + NetworkServer.listenPort);
        }

        /// <summary>
        /// Joins the trainee's simulator; while none answers, this station waits alone.
        /// </summary>
        public void StartClient()
        {
            var client = new NetworkClient();
            client.RegisterHandler(MsgType.Connect, message =>
            {
                Connection = message.conn;
                Debug.Log("Connected to the simulation at " + address + ":" + port);
            });
            client.RegisterHandler(MsgType.Disconnect, message =>
            {
                Debug.LogWarning(Connection == null
                    ? "No simulation at " + address + ":" + port + ": this station waits for the trainee's station"
                    : "Disconnected from the simulation at " + address + ":" + port);
                Connection = null;
            });
            client.Connect(address, port);
        }
    }
}
