/*
 * Binds AlgoryxSimulationPlugin, the collision service and the cargo collision plugin as
 * singletons with no conditions, and without the mode checks, object managers or vehicle factory
 * of LogSimProductInstaller.
 */
using TellaDor.Services;
using TellaDor.Services.Algoryx;
using TellaDor.Services.Algoryx.Plugins;
using TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin;
using TellaDor.Vehicles;
using Zenject;

public class TrainingManagerProductInstaller : ProductInstaller
{
    public override void InstallBindings()
    {
        InstallPlugins();
        InstallAlgoryxService();
    }

    void InstallAlgoryxService()
    {
        this.Container.BindInterfacesTo<AlgoryxCollisionsService>().AsSingle();
        this.Container.BindInterfacesTo<CargoCollisionPlugin>().AsSingle();
    }

    void InstallPlugins()
    {
        this.Container.BindInterfacesTo<AlgoryxSimulationPlugin>()
            .AsSingle();
    }
}
