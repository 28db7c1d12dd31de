// Stand-in for agxSDK.ExecuteFilter of the native physics library: which geometry pairs a listener gets (engine stand-in).
namespace agxSDK
{
    public class ExecuteFilter
    {
        internal virtual bool Match(agxCollide.Geometry first, agxCollide.Geometry second) => true;
    }
}
