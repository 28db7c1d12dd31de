/*
 * Calls a volume behaviour receives on turning visible or invisible, or inside or outside.
 */
namespace Core.CullingSystem
{
    public interface IVolumeBehaviour
    {
        void OnSetVisibleBehaviour();
        void OnSetInvisibleBehaviour();
        void OnSetInsideBehaviour();
        void OnSetOutsideBehaviour();
    }
}
