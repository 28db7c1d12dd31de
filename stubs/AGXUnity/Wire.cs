// Stand-in for AGXUnity.Wire (physics package stand-in).
namespace AGXUnity
{
    public class Wire : ScriptComponent
    {
        public agxSDK.LinkedStructure Native { get; } = new agxSDK.LinkedStructure();
    }
}
