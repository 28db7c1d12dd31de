// Stand-in for agx.AffineMatrix4x4 of the native physics library: a body's pose as one matrix, passed through as is (engine stand-in).
namespace agx
{
    public class AffineMatrix4x4
    {
    }
}
