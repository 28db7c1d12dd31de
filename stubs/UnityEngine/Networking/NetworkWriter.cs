// Stand-in for UNET's NetworkWriter (engine networking): writes values to a byte buffer.
using System.IO;

namespace UnityEngine.Networking
{
    public class NetworkWriter
    {
        private readonly MemoryStream stream = new MemoryStream();
        private readonly BinaryWriter writer;

        public NetworkWriter() { writer = new BinaryWriter(stream); }

        public byte[] ToArray() { writer.Flush(); return stream.ToArray(); }

        public void Write(int value) => writer.Write(value);
        public void Write(short value) => writer.Write(value);
        public void Write(bool value) => writer.Write(value);
        public void Write(uint value) => writer.Write(value);
        public void Write(string value) => writer.Write(value ?? "");
        public void Write(NetworkHash128 value) => Write(value.value);
        public void Write(NetworkInstanceId value) => Write(value.Value);
        public void Write(NetworkIdentity value) => Write(value != null ? value.netId.Value : 0u);
    }
}
