/*
 * Loads the configuration file, from an override path or the default one under the data path. It
 * publishes the configuration through a static field and sets the simulator mode from it. Only
 * then does it bind the core services into the Zenject container, nearly all as singletons. Some
 * services are created as components on new GameObjects or taken from prefabs in Resources.
 * Whether the real or the dummy VR service is bound depends only on whether one configuration key
 * is present.
 */
using System;
using TellaDor;
using TellaDor.Exceptions;
using TellaDor.Execution;
using TellaDor.Factories;
using TellaDor.Login;
using TellaDor.Services;
using TellaDor.Services.WorkFlow;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;

/// <summary>
/// Installer of the project context: reads the configuration and binds the core services that
/// every scene uses.
/// </summary>
public class CoreInstaller : MonoInstaller
{
    /// <summary>
    /// The settings file; null reads the one shipped under the data path.
    /// </summary>
    public static string ConfigurationPath;

    public override void InstallBindings()
    {
        // The data path and DefaultPath are joined as plain strings, with no separator added
        // between them.
        var path = ConfigurationPath ?? Application.dataPath + FileConfiguration.DefaultPath;
        var configuration = FileConfiguration.Load(path);
        Debug.Log("Configuration loaded from [" + path + "]");
        // The same configuration object is published through this static field before any binding
        // below runs.
        JALTALORMonoInstaller.Configuration = configuration;
        // Enum.Parse is case-sensitive and throws on a name that Mode doesn't define, which stops
        // the installation; without the key, InstallationMode keeps the value it already held.
        if (configuration.TryGetValue("Configuration_SimulatorMode", out string mode))
            SimMode.InstallationMode = (Mode)Enum.Parse(typeof(Mode), mode);
        Debug.Log("Simulator mode: " + SimMode.InstallationMode);

        // FromInstance binds the already loaded object, so every IConfiguration injection gets
        // this same instance.
        Container.Bind<IConfiguration>().FromInstance(configuration);
        // AsSingle gives one shared instance per container for every request of this contract.
        Container.Bind<ISimulatorModes>().To<TellaDor.SimulatorModes.SimulatorModes>().AsSingle();
        // BindInterfacesAndSelfTo exposes the one instance under its concrete type and every
        // interface it implements.
        Container.BindInterfacesAndSelfTo<WorkflowService>().AsSingle();
        Container.Bind<IStudent>().To<Student>().AsSingle();
        Container.BindInterfacesAndSelfTo<ContextService>().AsSingle();
        Container.Bind<ServiceHelper>().AsSingle();
        Container.Bind<ErrorResolver>().AsSingle();
        Container.BindInterfacesAndSelfTo<ErrorHandler>().AsSingle();
        Container.Bind<FsmFactory>().AsSingle();
        Container.Bind<TellaDor.ZMS.IEventHUB>().To<TellaDor.ZMS.EventHUB>().AsSingle();
        // BindInterfacesTo exposes only the interfaces, so requesting LocalizationService by its
        // class does not resolve.
        Container.BindInterfacesTo<LocalizationService>().AsSingle();
        // FromNewComponentOnNewGameObject creates a new GameObject carrying this component for the
        // instance.
        Container.BindInterfacesAndSelfTo<PseudoSimescarGUIService>().FromNewComponentOnNewGameObject().AsSingle();
        Container.Bind<INetworkService>().To<NetworkService>().AsSingle();
        Container.Bind<INetworkMessageService>().To<NetworkMessageService>().AsSingle();
        Container.Bind<TellaDor.Services.Simfleet.ICerberus>().To<TellaDor.Services.Simfleet.Cerberus>().AsSingle();
        Container.Bind<ISimFleetService>().To<TellaDor.Services.Simfleet.SimFleetService>().AsSingle();
        Container.Bind<IPOFactory>().To<POFactory>().AsSingle();
#pragma warning disable 612
        // Warning 612 (use of an obsolete member) is silenced for this binding only and restored
        // on the next line.
        Container.Bind<IExtendedLoginFsmFactory>().To<LoginFsmFactory>().AsSingle();
#pragma warning restore 612
        Container.Bind<ProductExecutionFlowFactory>().AsSingle();
        // Installs these installers' bindings into this same container at this point of the
        // sequence.
        Container.Install<FileInstaller>();
        Container.Install<HUDInstaller>();
        Container.BindInterfacesAndSelfTo<TellaDor.Services.TrainingManager.TrainingManagerGlobalService>().AsSingle();
        Container.BindInterfacesAndSelfTo<TellaDor.Services.Telemetry.GlobalTelemetryService>().AsSingle();
        Container.BindInterfacesAndSelfTo<CoroutineService>().FromNewComponentOnNewGameObject().AsSingle();
        Container.BindInterfacesAndSelfTo<BundleService>().FromNewComponentOnNewGameObject().AsSingle();
        // Bound by its own interface only: it loads scenes on request and has nothing for the
        // services loader to initialize (its GlobalInitialization never reports ready).
        Container.Bind<IGlobalSceneryService>().To<GlobalSceneryService>().FromNewComponentOnNewGameObject().AsSingle();
        Container.BindInterfacesTo<BasicPersistentService>().AsSingle();
        // A station that names its VR setting runs the VR service, which reads it; others run the dummy.
        if (configuration.TryGetValue("Configuration_Uses_VR", out string _))
            Container.BindInterfacesTo<TellaDor.Services.VR.GlobalVRService>().AsSingle();
        else
            Container.BindInterfacesTo<TellaDor.Services.VR.DummyGlobalVRService>().AsSingle();
        Container.BindInterfacesTo<GlobalCameraService>().FromNewComponentOnNewGameObject().AsSingle();
        // Instantiates the prefab found in Resources at that path and binds the component taken
        // from it.
        Container.BindInterfacesTo<SpecialScreenService>().FromComponentInNewPrefabResource(StartCameras.SpecialScreenServicePath).AsSingle();
        // Only injections asking for the id "passengerCamera" get this texture; Resources.Load
        // runs during installation and gives null if no asset is at that path.
        Container.Bind<RenderTexture>().WithId("passengerCamera").FromInstance(Resources.Load<RenderTexture>(StartCameras.PassengerCameraTexturePath));
        Container.Bind<TellaDor.Services.ProductService.IProductService>().To<TellaDor.Services.ProductService.ProductService>().AsSingle();
        Container.Bind<TellaDor.Services.Replay.ReplayFileManager>().AsSingle();
        // Like the special screen service, but the prefab is the Resources asset named
        // "VehicleDatabaseService".
        Container.BindInterfacesAndSelfTo<VehicleDatabaseService>().FromComponentInNewPrefabResource("VehicleDatabaseService").AsSingle();
        Container.Bind<TellaDor.Services.Locutions.IGlobalLocutionService>().To<TellaDor.Services.Locutions.GlobalLocutionService>().AsSingle();
        Container.BindInterfacesAndSelfTo<TellaDor.Services.Audio.GlobalAudioService>().FromNewComponentOnNewGameObject().AsSingle();
    }
}
