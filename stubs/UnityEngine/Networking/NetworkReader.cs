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
        public NetworkReader(NetworkWriter writer) : this(writer.ToArray()) { }

        public uint Position => (uint)stream.Position;
        public int Length => (int)stream.Length;
        public void SeekZero() => stream.Position = 0;

        public bool ReadBoolean() => r.ReadBoolean();
        public byte ReadByte() => r.ReadByte();
        public sbyte ReadSByte() => r.ReadSByte();
        public char ReadChar() => (char)r.ReadUInt16();
        public short ReadInt16() => r.ReadInt16();
        public ushort ReadUInt16() => r.ReadUInt16();
        public int ReadInt32() => r.ReadInt32();
        public uint ReadUInt32() => r.ReadUInt32();
        public long ReadInt64() => r.ReadInt64();
        public ulong ReadUInt64() => r.ReadUInt64();
        public float ReadSingle() => r.ReadSingle();
        public double ReadDouble() => r.ReadDouble();
        public decimal ReadDecimal() => r.ReadDecimal();
        public string ReadString()
        {
            int n = r.ReadUInt16();
            return n == 0 ? "" : Encoding.UTF8.GetString(r.ReadBytes(n));
        }
        public Vector2 ReadVector2() => new Vector2(r.ReadSingle(), r.ReadSingle());
        public Vector3 ReadVector3() => new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public Vector4 ReadVector4() => new Vector4(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public Quaternion ReadQuaternion() => new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public Color ReadColor() => new Color(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public Color32 ReadColor32() => new Color32(r.ReadByte(), r.ReadByte(), r.ReadByte(), r.ReadByte());
        public Rect ReadRect() => new Rect(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
        public Matrix4x4 ReadMatrix4x4()
        {
            var m = new Matrix4x4();
            for (int i = 0; i < 16; i++) m[i] = r.ReadSingle();
            return m;
        }
        public NetworkInstanceId ReadNetworkId() => new NetworkInstanceId(ReadPackedUInt32());
        public NetworkHash128 ReadNetworkHash128() => NetworkHash128.Parse(ReadString());
        public NetworkIdentity ReadNetworkIdentity() => NetworkIdentity.Find(ReadNetworkId());
        public GameObject ReadGameObject() { var id = ReadNetworkIdentity(); return id == null ? null : id.gameObject; }
        public Transform ReadTransform() { var go = ReadGameObject(); return go == null ? null : go.transform; }
        public byte[] ReadBytes(int count) => r.ReadBytes(count);
        public byte[] ReadBytesAndSize() { int n = r.ReadUInt16(); return n == 0 ? new byte[0] : r.ReadBytes(n); }

        public uint ReadPackedUInt32() => (uint)ReadPackedUInt64();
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
