// Stand-in for agx.TargetSpeedController of the native physics library: the motor's force range, and its
// velocity, the target speed it is given; no solver, so no force (engine stand-in).
namespace agx
{
    public class TargetSpeedController
    {
        private readonly AGXUnity.TargetSpeedController owner;

        public TargetSpeedController(AGXUnity.TargetSpeedController owner) { this.owner = owner; }

        public RangeReal ForceRange { get; private set; } = new RangeReal(double.PositiveInfinity);

        public void setForceRange(RangeReal range) => ForceRange = new RangeReal(range.lower(), range.upper());

        public double getCurrentForce() => 0.0;

        public bool getVelocity(ref double velocity, uint index)
        {
            velocity = owner.Enable ? owner.Speed : 0.0;
            return true;
        }
    }
}
