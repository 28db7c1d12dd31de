// Stand-in for agxCollide.Shape of the native physics library (engine stand-in).
namespace agxCollide
{
    public class Shape
    {
    }
}
