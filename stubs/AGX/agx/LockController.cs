// Stand-in for agx.LockController of the native physics library: no solver, so no holding force (engine stand-in).
namespace agx
{
    public class LockController
    {
        public double getCurrentForce() => 0.0;
    }
}
