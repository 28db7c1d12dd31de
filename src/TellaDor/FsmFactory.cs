/*
 * Each getter creates its FSM through the Zenject container on first call and returns the same
 * object afterwards. Only the simulator FSM has its actions injected after creation.
 */
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace TellaDor
{
    /// <summary>
    /// Gives the application's flow FSMs, instantiated once from Resources, with their actions injected.
    /// </summary>
    public class FsmFactory
    {
        public const string SimulatorFsmResource = "SimulatorFsm";
        public const string LoginFsmResource = "UserInstructorLoginFSM";

        private readonly DiContainer container;
        private GameObject simulatorFsm;
        private GameObject loginFsm;

        public FsmFactory(DiContainer container)
        {
            this.container = container;
        }

        public GameObject GetSimulatorFsm()
        {
            // Unity's null check is also true for a destroyed object, so a destroyed FSM is
            // created again on the next call.
            if (simulatorFsm == null)
            {
                simulatorFsm = container.InstantiatePrefabResource(SimulatorFsmResource);
                // The prefab must carry an FsmInjector, or this call throws.
                simulatorFsm.GetComponent<FsmInjector>().InjectFsmActions();
            }
            return simulatorFsm;
        }

        public GameObject GetLoginFsm()
        {
            if (loginFsm == null) loginFsm = container.InstantiatePrefabResource(LoginFsmResource);
            return loginFsm;
        }
    }
}
