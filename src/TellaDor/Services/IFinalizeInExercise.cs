/*
 * Callback for objects subscribed through IOrchestrator.SubscribeFinalizeInExercise.
 */
namespace TellaDor.Services
{
    public interface IFinalizeInExercise
    {
        void FinalizeInExercise();
    }
}
