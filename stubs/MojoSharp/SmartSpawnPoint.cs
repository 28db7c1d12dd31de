// Stand-in for the MojoSharp scripting library's SmartSpawnPoint: a spawn point the scripts can address.
namespace MojoSharp.SmartObjects
{
    public class SmartSpawnPoint : SmartObject
    {
    }
}
