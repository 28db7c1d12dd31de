// Stand-in for agx.Uuid, the native physics library's object id (engine stand-in).
namespace agx
{
    public class Uuid
    {
        private readonly System.Guid guid;

        internal Uuid(System.Guid guid) { this.guid = guid; }

        public string str() => guid.ToString();

        public uint hash() => (uint)guid.GetHashCode();
    }
}
