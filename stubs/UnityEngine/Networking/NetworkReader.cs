// Stand-in for UNET's UnityEngine.Networking.NetworkReader: reads back what NetworkWriter wrote, in the same order (engine networking stand-in, not the engine's code).
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkReader
    {
        private readonly MemoryStream stream;
        private readonly BinaryReader r;

        public NetworkReader() : this(new byte[0]) { }
        public NetworkReader(byte[] buffer)
        {
            stream = new MemoryStream(buffer ?? new byte[0], false);
            r = new BinaryReader(stream, Encoding.UTF8, true);
        }

        public uint Position => (uint)stream.Position;
        public int Length => (int)stream.Length;

        public bool ReadBoolean() => r.ReadBoolean();
        public byte ReadByte() => r.ReadByte();
        public short ReadInt16() => r.ReadInt16();
        public ushort ReadUInt16() => r.ReadUInt16();
        public int ReadInt32() => r.ReadInt32();
        public float ReadSingle() => r.ReadSingle();
        public double ReadDouble() => r.ReadDouble();
        public string ReadString()
        {
            int n = r.ReadUInt16();
            return n == 0 ? "" : Encoding.UTF8.GetString(r.ReadBytes(n));
        }
        public Vector3 ReadVector3() => new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public Quaternion ReadQuaternion() => new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public Color ReadColor() => new Color(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public NetworkInstanceId ReadNetworkId() => new NetworkInstanceId(ReadPackedUInt32());
        /// <summary>
        /// Unity reads a NetworkHash128 as 16 raw bytes, but this stub reads its string form with a
        /// two-byte length, so only this stub's writer produces what it reads.
        /// </summary>
        public NetworkHash128 ReadNetworkHash128() => NetworkHash128.Parse(ReadString());
        public NetworkIdentity ReadNetworkIdentity() => NetworkIdentity.Find(ReadNetworkId());
        public byte[] ReadBytes(int count) => r.ReadBytes(count);

        public uint ReadPackedUInt32() => (uint)ReadPackedUInt64();
        /// <summary>
        /// This byte layout differs from UNET's packed integers, which use another scheme, so
        /// values packed here read back only through this stub's writer.
        /// </summary>
        public ulong ReadPackedUInt64()
        {
            ulong value = 0;
            int shift = 0;
            byte b;
            do
            {
                b = r.ReadByte();
                value |= (ulong)(b & 0x7f) << shift;
                shift += 7;
            } while ((b & 0x80) != 0);
            return value;
        }

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            var msg = new TMsg();
            msg.Deserialize(this);
            return msg;
        }
    }
}
