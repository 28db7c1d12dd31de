// Stand-in for agx.Prismatic of the native physics library (engine stand-in).
namespace agx
{
    public class Prismatic : Constraint1DOF
    {
    }
}
