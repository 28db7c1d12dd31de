// Stand-in for the vehicle physics package's common tools UdpConnection: a working UDP sender from a local port to a destination.
using System.Net.Sockets;

namespace EdyCommonTools
{
    public class UdpConnection
    {
        private UdpClient client;
        private string destinationHost;
        private int destinationPort;

        public void StartConnection(int localPort)
        {
            client = new UdpClient(localPort);
        }

        public void SetDestination(string host, int port)
        {
            destinationHost = host;
            destinationPort = port;
        }

        public void SendMessageBinary(byte[] data)
        {
            client?.Send(data, data.Length, destinationHost, destinationPort);
        }

        public void StopConnection()
        {
            client?.Close();
            client = null;
        }
    }
}
