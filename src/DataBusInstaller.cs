/*
 * Binds IDataBusService by SimMode: training-manager and replay modes both get a single
 * ReplayDataBusService, while live mode builds one LiveDataBusService from a new copy of the
 * dataBusService prefab.
 */
using TellaDor.Services;
using UnityEngine;

public class DataBusInstaller : JALTALORMonoInstaller {
    public GameObject dataBusService;

    public override void InstallBindings() {
        if (SimMode.IsTrainingManagerMode())
            Container.Bind<IDataBusService>().To<ReplayDataBusService>().AsSingle();
        else if (SimMode.IsReplayMode())
            Container.Bind<IDataBusService>().To<ReplayDataBusService>().AsSingle();
        else {
            Container.Bind<LiveDataBusService>()
                .FromComponentInNewPrefab(dataBusService)
                .AsSingle();

            // FromResolve makes IDataBusService and ISceneService share that one prefab instance.
            Container.Bind<IDataBusService>()
                .To<LiveDataBusService>()
                .FromResolve();

            Container.Bind<ISceneService>()
                .To<LiveDataBusService>()
                .FromResolve();
        }
    }
}
