using HutongGames.PlayMaker;
using TellaDor.Services;
using Zenject;

namespace TellaDor.Queues
{
    /// <summary>
    /// A PlayMaker action that runs one operation on the context service when its state is entered.
    /// </summary>
    public abstract class ContextFsmStateAction : FsmStateAction
    {
        [Inject]
        protected IContextService ContextService { get; set; }

        public override void OnEnter()
        {
            base.OnEnter();
            ExecuteContextOperation();
        }

        public abstract void ExecuteContextOperation();
    }
}
