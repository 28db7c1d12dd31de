using TellaDor.Services.Registry;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Installer of the replay: the registry of the replayable prefabs; in a simulation the
    /// recording service, in the replay mode (given its prefab: a replay to play) the replay scene
    /// service that plays the replay file opened before the scene.
    /// </summary>
    public class ReplayInstaller : JALTALORMonoInstaller
    {
        public GameObject registryServicePrefab;
        public GameObject replaySceneServicePrefab;
        public GameObject replayRecordServicePrefab;

        public override void InstallBindings()
        {
            Container.Bind<IRegistryService>().To<RegistryService>().FromComponentInNewPrefab(registryServicePrefab).AsSingle();
            if (SimMode.IsReplayMode() && replaySceneServicePrefab != null)
                Container.BindInterfacesAndSelfTo<ReplaySceneService>().FromComponentInNewPrefab(replaySceneServicePrefab).AsSingle();
            else if (SimMode.IsSimulationMode())
                Container.BindInterfacesAndSelfTo<ReplayRecordService>().FromComponentInNewPrefab(replayRecordServicePrefab).AsSingle();
        }
    }
}
