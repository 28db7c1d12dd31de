// Stand-in for AGXUnity.ScriptComponent: a component that initializes once, at Start or on the first
// GetInitialized call, and is left uninitialized when Initialize fails (physics package stand-in).
using UnityEngine;

namespace AGXUnity
{
    public abstract class ScriptComponent : MonoBehaviour
    {
        private enum InitState { None, Initializing, Initialized, Failed }

        private InitState initState;

        public T GetInitialized<T>() where T : ScriptComponent
        {
            if (initState == InitState.None)
            {
                initState = InitState.Initializing;
                initState = Initialize() ? InitState.Initialized : InitState.Failed;
            }
            return initState == InitState.Initialized ? this as T : null;
        }

        protected virtual bool Initialize() => true;

        protected void Start()
        {
            GetInitialized<ScriptComponent>();
        }

        protected virtual void OnDisable()
        {
        }
    }
}
