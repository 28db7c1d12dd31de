/*
 * A property pair: whether an object takes part in occlusion, and a distance for it.
 */
namespace Core.CullingSystem
{
    public interface IOccludable
    {
        bool Occludable { get; set; }
        float OccludableDistance { get; set; }
    }
}
