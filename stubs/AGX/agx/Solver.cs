// Stand-in for agx.Solver of the native physics library: keeps the iteration counts set (engine stand-in).
namespace agx
{
    public class Solver
    {
        private ulong restingIterations, dryFrictionIterations;

        public void setNumRestingIterations(ulong count) { restingIterations = count; }

        public void setNumDryFrictionIterations(ulong count) { dryFrictionIterations = count; }
    }
}
