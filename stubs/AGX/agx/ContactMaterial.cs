// Stand-in for agx.ContactMaterial of the native physics library: the pair of materials in contact (engine stand-in).
namespace agx
{
    public class ContactMaterial
    {
        internal readonly Material first, second;

        internal ContactMaterial(Material first, Material second) { this.first = first; this.second = second; }
    }
}
