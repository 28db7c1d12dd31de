// Stand-in for agx.Constraint1DOF of the native physics library: a one-axis joint, its angle (0: no solver) and its range (engine stand-in).
namespace agx
{
    public class Constraint1DOF : Constraint
    {
        private readonly RangeController range = new RangeController();

        public double getAngle() => 0.0;

        public RangeController getRange1D() => range;
    }
}
