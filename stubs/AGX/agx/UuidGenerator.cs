// Stand-in for agx.UuidGenerator of the native physics library: hands out new unique ids (engine stand-in).
namespace agx
{
    public class UuidGenerator
    {
        public Uuid generate() => new Uuid(System.Guid.NewGuid());
    }
}
