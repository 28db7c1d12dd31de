// Stand-in for AGXUnity.Cable (physics package stand-in).
namespace AGXUnity
{
    public class Cable : ScriptComponent
    {
        public agxSDK.LinkedStructure Native { get; } = new agxSDK.LinkedStructure();
    }
}
