// Stand-in for UNET's UnityEngine.Networking.NetworkWriter: writes values to a little-endian byte buffer that NetworkReader reads back (engine networking stand-in, not the engine's code).
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkWriter
    {
        private readonly MemoryStream stream;
        private readonly BinaryWriter w;
        private long messageStart = -1;

        public NetworkWriter() : this(new byte[0]) { }
        public NetworkWriter(byte[] buffer)
        {
            stream = new MemoryStream();
            stream.Write(buffer, 0, buffer.Length);
            w = new BinaryWriter(stream, Encoding.UTF8, true);
        }

        public byte[] ToArray() => stream.ToArray();
        public void SeekZero() { stream.SetLength(0); stream.Position = 0; }

        public void StartMessage(short msgType)
        {
            SeekZero();
            w.Write((ushort)0);
            w.Write(msgType);
            messageStart = 0;
        }

        /// <summary>Writes the payload size in front of the message started with StartMessage.</summary>
        public void FinishMessage()
        {
            if (messageStart < 0) return;
            long end = stream.Position;
            stream.Position = messageStart;
            w.Write((ushort)(end - messageStart - 4));
            stream.Position = end;
            messageStart = -1;
        }

        public void Write(bool value) => w.Write(value);
        public void Write(byte value) => w.Write(value);
        public void Write(short value) => w.Write(value);
        public void Write(ushort value) => w.Write(value);
        public void Write(int value) => w.Write(value);
        public void Write(float value) => w.Write(value);
        public void Write(double value) => w.Write(value);
        public void Write(string value)
        {
            if (value == null) { w.Write((ushort)0); return; }
            var bytes = Encoding.UTF8.GetBytes(value);
            w.Write((ushort)bytes.Length);
            w.Write(bytes);
        }
        public void Write(Vector3 value) { w.Write(value.x); w.Write(value.y); w.Write(value.z); }
        public void Write(Quaternion value) { w.Write(value.x); w.Write(value.y); w.Write(value.z); w.Write(value.w); }
        public void Write(Color value) { w.Write(value.r); w.Write(value.g); w.Write(value.b); w.Write(value.a); }
        public void Write(NetworkInstanceId value) => WritePackedUInt32(value.Value);
        /// <summary>
        /// This sends the hash's string form with a length prefix rather than Unity's 16 raw bytes,
        /// and ReadNetworkHash128 parses it back.
        /// </summary>
        public void Write(NetworkHash128 value) => Write(value.ToString());
        public void Write(NetworkIdentity value) => WritePackedUInt32(value == null ? 0u : value.netId.Value);

        /// <summary>Seven bits a byte, high bit set while more follow.</summary>
        public void WritePackedUInt32(uint value) => WritePackedUInt64(value);
        /// <summary>
        /// This byte layout differs from UNET's packed form, which uses another scheme, so only
        /// this stub's ReadPackedUInt64 reads it back.
        /// </summary>
        public void WritePackedUInt64(ulong value)
        {
            do
            {
                byte b = (byte)(value & 0x7f);
                value >>= 7;
                if (value != 0) b |= 0x80;
                w.Write(b);
            } while (value != 0);
        }
    }
}
