/*
 * Registers the logistics simulation's services with the Zenject container:
 * AlgoryxSimulationPlugin for the active mode, the collision and cargo collision services, the
 * scene, dynamic and static object managers, the cargo zone modules, a network physics manager, an
 * optional trigger utility and the user vehicle factory. Several of these are created as
 * components on new GameObjects rather than as plain objects.
 */
using TellaDor.Services;
using TellaDor.Services.Algoryx;
using TellaDor.Services.Algoryx.Plugins;
using TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin;
using TellaDor.Vehicles;
using Tellador.DynamicObject.Services;
using Zenject;

public class LogSimProductInstaller: ProductInstaller
{
    /// <summary>
    /// InstallTMUtils reads this field during InstallBindings, so it must already be injected when
    /// the bindings are installed.
    /// </summary>
    [Inject]private IContextService context;


    public override void InstallBindings()
    {
        InstallPlugins();
        InstallAlgoryxService();
        InstallDymanicObjectsService();

        InstallNetworkPhysicsManager();
        InstallTMUtils();
        this.Container.BindIFactory<int, System.Action<IUserVehicle>, IUserVehicle>()
            .FromFactory<VehicleFactory.AlgoryxUserVehicleFactory>();
        
    }


    void InstallNetworkPhysicsManager()
    {
        var manager = this.Container.BindInterfacesTo<AlgoryxNetworkPhysicsManager>().FromNewComponentOnNewGameObject();
        manager.AsSingle();
    }
    
    
    
    void InstallAlgoryxService()
    {
        this.Container.BindInterfacesTo<AlgoryxCollisionsService>().AsSingle();
        this.Container.BindInterfacesTo<CargoCollisionPlugin>().AsSingle();

    }


    void InstallDymanicObjectsService()
    {
        this.Container.BindInterfacesTo<SceneObjectsService>().AsSingle();
        this.Container.BindInterfacesTo<AGXDynamicObjectsManager>().FromNewComponentOnNewGameObject().WithGameObjectName("AGXDynamicObjectsManager").AsSingle();
        this.Container.BindInterfacesTo<AGXStaticObjectsManager>().AsSingle();
        // Each of the two cargo modules gets its own named GameObject, grouped under a
        // "CargoModules" transform.
        Container.BindInterfacesTo<CargoIsTranslatedBetweenZonesModule>().FromNewComponentOnNewGameObject().WithGameObjectName("CargoIsTranslatedModule").UnderTransformGroup("CargoModules").AsSingle();
        Container.BindInterfacesTo<CargoIsTranslatedCheckingDistance>().FromNewComponentOnNewGameObject().WithGameObjectName("CargoIsTranslatedCheckingDistance").UnderTransformGroup("CargoModules").AsSingle();

    }
    void InstallPlugins()
    {

        // The plugin is bound once for each of instructor, replay and simulation mode that reports
        // true; when none does, no simulation plugin is bound.
        if (SimMode.IsInstructorMode())
        {

            this.Container.BindInterfacesTo<AlgoryxSimulationPlugin>()
                .AsSingle();


        }

        if (SimMode.IsReplayMode())
        {

            this.Container.BindInterfacesTo<AlgoryxSimulationPlugin>()
                .AsSingle();
        }

        if (SimMode.IsSimulationMode())
        {

            this.Container.BindInterfacesTo<AlgoryxSimulationPlugin>()
                .AsSingle();
        }
    }
    void InstallTMUtils()
    {

        // The ExerciseType context variable is read as a bool, and the trigger utility is bound
        // only when it is true.
        var booleanVariableValue = context.GetVariableValue<bool>("ExerciseType");
        if (booleanVariableValue)
        {
            this.Container.BindInterfacesTo<IsInsideTriggerLogSim>().AsSingle();

        }
    }
    
}
