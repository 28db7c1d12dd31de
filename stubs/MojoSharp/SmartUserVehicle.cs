// Stand-in for the MojoSharp scripting library's SmartUserVehicle: the user's vehicle as the scripts see it.
namespace MojoSharp.SmartObjects
{
    public class SmartUserVehicle : SmartObject
    {
    }
}
