// Stand-in for agx.Constraint of the native physics library: no solver, so no force is ever computed (engine stand-in).
namespace agx
{
    public class Constraint
    {
        public bool ComputeForces { get; private set; }

        public void setEnableComputeForces(bool enable) => ComputeForces = enable;

        public bool getLastForce(uint bodyIndex, ref Vec3 force, ref Vec3 torque) => false;

        public Prismatic asPrismatic() => this as Prismatic;
    }
}
