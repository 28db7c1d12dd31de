// Stand-in for agxModel.AerodynamicsParameters of the native physics library (engine stand-in).
namespace agxModel
{
    public class AerodynamicsParameters
    {
    }
}
