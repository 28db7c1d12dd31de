// Stand-in for agx.Hinge of the native physics library (engine stand-in).
namespace agx
{
    public class Hinge : Constraint1DOF
    {
    }
}
