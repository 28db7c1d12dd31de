/*
 * Visibility and distance band of a culling sphere, per camera or combined.
 */
namespace Core.CullingSystem
{
    public class CullingStatus
    {
        public bool isFrustumVisible;
        public bool isOccluded;
        public LodLevel lodLevel = LodLevel.Invalid;
    }
}
