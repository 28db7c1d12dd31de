// Stand-in for UnityEngine.UI.MaskableGraphic (engine stand-in, not the engine's code).
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
    }
}
