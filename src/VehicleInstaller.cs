using TellaDor.Services;
using VehicleDynamics;
using VehicleFactory;
using Zenject;

/// <summary>
/// Installer of the user's vehicle: the signal bus for its spawn signals, the factories over
/// the vehicle's piece collections, the vehicle service that spawns it, and the spawn points and
/// spawner that place it.
/// </summary>
public class VehicleInstaller : JALTALORMonoInstaller
{
    /// <summary>
    /// The motor vehicle's pieces: those every vehicle has (root, physics, model...) and its own
    /// (fuel tank, perception, camera pivots, windshield, gadgets).
    /// </summary>
    public MotorVehiclePieceCollection vehiclePieces;
    public UserVehiclePieceCollection userVehiclePieces;

    public override void InstallBindings()
    {
        SignalBusInstaller.Install(Container);

        Container.Bind<VehicleFactory.VehicleFactory>()
            .FromMethod(ctx => new MotorVehicleFactory(vehiclePieces, new ParsedSettings(), new SerializedSettings(), ctx.Container)).AsSingle();
        Container.Bind<UserVehicleFactory>()
            .FromMethod(ctx => new UserVehicleFactory(userVehiclePieces, ctx.Container)).AsSingle();
        Container.BindInterfacesTo<VehicleService>().AsSingle();
        Container.Bind<IVehicleConfigurationParserService>().To<VehicleConfigurationParserService>().AsSingle();
        Container.BindInterfacesTo<SpawnPointService>().FromNewComponentOnNewGameObject().AsSingle();
        if (!Container.HasBinding<IVehicleSpawnerService>()) Container.BindInterfacesTo<VehicleSpawnerService>().AsSingle();
    }
}
