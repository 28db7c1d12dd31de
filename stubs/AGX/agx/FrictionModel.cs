// Stand-in for agx.FrictionModel of the native physics library: keeps what is set (engine stand-in).
namespace agx
{
    public class FrictionModel
    {
        public enum SolveType { DIRECT, ITERATIVE, SPLIT, DIRECT_AND_ITERATIVE }

        private SolveType solveType;

        public void setSolveType(SolveType type) { solveType = type; }
    }
}
