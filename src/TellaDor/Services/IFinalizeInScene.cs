/*
 * Callback for objects subscribed through IOrchestrator.SubscribeFinalizeInScene.
 */
namespace TellaDor.Services
{
    public interface IFinalizeInScene
    {
        void FinalizeInScene();
    }
}
