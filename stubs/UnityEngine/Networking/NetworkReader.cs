// Stand-in for UNET's NetworkReader (engine networking): reads values back from a byte buffer.
using System.IO;

namespace UnityEngine.Networking
{
    public class NetworkReader
    {
        private readonly BinaryReader reader;

        public NetworkReader(byte[] buffer) { reader = new BinaryReader(new MemoryStream(buffer)); }

        public int ReadInt32() => reader.ReadInt32();
        public short ReadInt16() => reader.ReadInt16();
        public bool ReadBoolean() => reader.ReadBoolean();
        public uint ReadUInt32() => reader.ReadUInt32();
        public string ReadString() => reader.ReadString();
        public NetworkHash128 ReadNetworkHash128() => NetworkHash128.Parse(ReadString());
        public NetworkInstanceId ReadNetworkId() => new NetworkInstanceId(ReadUInt32());

        public NetworkIdentity ReadNetworkIdentity()
        {
            var obj = ClientScene.FindLocalObject(ReadNetworkId());
            return obj != null ? obj.GetComponent<NetworkIdentity>() : null;
        }
    }
}
