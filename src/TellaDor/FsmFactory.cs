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

        private readonly DiContainer container;
        private GameObject simulatorFsm;

        public FsmFactory(DiContainer container)
        {
            this.container = container;
        }

        public GameObject GetSimulatorFsm()
        {
            if (simulatorFsm == null)
            {
                simulatorFsm = container.InstantiatePrefabResource(SimulatorFsmResource);
                simulatorFsm.GetComponent<FsmInjector>().InjectFsmActions();
            }
            return simulatorFsm;
        }
    }
}
