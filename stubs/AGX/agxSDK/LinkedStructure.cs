// Stand-in for agxSDK.LinkedStructure of the native physics library (engine stand-in).
namespace agxSDK
{
    public class LinkedStructure
    {
    }
}
