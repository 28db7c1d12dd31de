// Stand-in for UnityEngine.Light: keeps its settings; lights nothing (engine stand-in, not the engine's code).
namespace UnityEngine
{
    public class Light : Behaviour
    {
        [field: SerializeField] public LightType type { get; set; } = LightType.Point;
        [field: SerializeField] public float intensity { get; set; } = 1f;
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3, Rectangle = 3, Disc = 4 }
}
