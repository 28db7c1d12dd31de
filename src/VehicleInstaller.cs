using TellaDor.Services;
using VehicleDynamics;
using VehicleFactory;
using Zenject;

/// <summary>
/// Installer of the user's vehicle: the signal bus for its spawn signals, the factory over the
/// user vehicle's pieces, the vehicle service that spawns it, the spawn points and spawner that
/// place it, the manager of its wipers, and the scene's context manager that keeps the exercise's
/// modified parameters in step with the vehicle's load and the wind.
/// </summary>
public class VehicleInstaller : JALTALORMonoInstaller
{
    /// <summary>
    /// The user vehicle's own pieces (its external camera pivots); the motor vehicle's pieces are
    /// the vehicle database's, for the vehicle the exercise names.
    /// </summary>
    public UserVehiclePieceCollection userVehiclePieces;

    public override void InstallBindings()
    {
        SignalBusInstaller.Install(Container);

        Container.Bind<UserVehicleFactory>()
            .FromMethod(ctx => new UserVehicleFactory(userVehiclePieces, ctx.Container)).AsSingle();
        Container.BindInterfacesTo<VehicleService>().AsSingle();
        Container.Bind<IVehicleConfigurationParserService>().To<VehicleConfigurationParserService>().AsSingle();
        Container.Bind<ContextManagerScene>().AsSingle().NonLazy();
        Container.BindInterfacesTo<SpawnPointService>().FromNewComponentOnNewGameObject().AsSingle();
        if (!Container.HasBinding<IVehicleSpawnerService>()) Container.BindInterfacesTo<VehicleSpawnerService>().AsSingle();
        Container.BindInterfacesTo<VehicleWiperManager>().FromNewComponentOnNewGameObject().AsSingle();
    }
}
