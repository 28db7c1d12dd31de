// Stand-in for agx.IterativeProjectedConeFriction of the native physics library (engine stand-in).
namespace agx
{
    public class IterativeProjectedConeFriction : FrictionModel
    {
    }
}
