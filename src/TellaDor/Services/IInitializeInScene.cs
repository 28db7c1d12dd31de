/*
 * Callback for objects subscribed through IOrchestrator.SubscribeInitializeInScene.
 */
namespace TellaDor.Services
{
    public interface IInitializeInScene
    {
        void InitializeInScene();
    }
}
