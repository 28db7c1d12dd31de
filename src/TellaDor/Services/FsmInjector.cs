using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Injects the container into the actions of the FSMs of its GameObject, whose actions Zenject does not reach
    /// on its own.
    /// </summary>
    public class FsmInjector : MonoBehaviour
    {
        [Inject] private DiContainer container;

        public void InjectFsmActions()
        {
            foreach (var fsm in GetComponentsInChildren<PlayMakerFSM>(true))
                foreach (var state in fsm.Fsm.States)
                    foreach (var action in state.Actions) container.Inject(action);
        }
    }
}
