using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using TellaDor;
using TellaDor.Services;
using UnityEngine;
using Zenject;

/// <summary>
/// What the start scene holds, built in code: the project context prefab with the core
/// installer, the prefabs that the code loads by path, and the scene context with the scene
/// installers, which runs as soon as it is active.
/// </summary>
public static class StartScene
{
    public static SceneContext Create(string configurationPath = null)
    {
        CoreInstaller.ConfigurationPath = configurationPath;

        var project = NewPrefab("ProjectContext");
        var projectContext = project.AddComponent<ProjectContext>();
        projectContext.Installers.Add(project.AddComponent<CoreInstaller>());
        var inputSystem = new GameObject("InputSystem");
        inputSystem.AddComponent<RewiredInputSystem>();
        inputSystem.AddComponent<InputMapSystem>();
        EngineHost.MakeAsset(inputSystem);
        var globalInput = project.AddComponent<GlobalInputInstaller>();
        Serialize(globalInput, "inputSystem", inputSystem);
        projectContext.Installers.Add(globalInput);
        projectContext.Installers.Add(project.AddComponent<InputManagerData>());
        StartDebugger.AddToProject(project);

        NewPrefab("OrchestratorFsm").AddComponent<FsmInjector>().gameObject.AddComponent<PlayMakerFSM>();
        var simulatorFsm = NewPrefab(FsmFactory.SimulatorFsmResource).AddComponent<FsmInjector>().gameObject.AddComponent<PlayMakerFSM>().Fsm;
        simulatorFsm.AddState("Idle");
        simulatorFsm.AddState("Error");
        simulatorFsm.GlobalTransitions.Add(new FsmTransition { EventName = "gOnError", ToState = "Error" });
        simulatorFsm.Variables.Add<FsmObject>("gLoginError");
        NewPrefab("UserInstructorLoginFSM").AddComponent<PlayMakerFSM>();
        NewPrefab("Installers/Default/ProductInstallerPrefab").AddComponent<DefaultProductInstaller>();
        NewPrefab("Installers/Empty/ProductInstallerPrefab").AddComponent<EmptyProductInstaller>();
        NewPrefab("Installers/TM/ProductInstallerPrefab").AddComponent<TrainingManagerProductInstaller>();
        NewPrefab("Installers/LOGSIM/ProductInstallerPrefab").AddComponent<LogSimProductInstaller>();
        var agxSimulation = NewPrefab("AGXUnity.Simulation");
        agxSimulation.AddComponent<AGXUnity.Simulation>();
        agxSimulation.AddComponent<AGXLicenseManager>();
        agxSimulation.AddComponent<SimulationSettings>();
        StartVehicle.AddVehicleDatabase(NewPrefab("VehicleDatabaseService"));

        StartCameras.RegisterAssets();
        StartVR.RegisterAssets();

        StartDebugger.AddToScene();
        var scene = new GameObject("SceneContext");
        scene.SetActive(false);
        var sceneContext = scene.AddComponent<SceneContext>();
        sceneContext.Installers.Add(scene.AddComponent<OrchestratorInstaller>());
        sceneContext.Installers.Add(scene.AddComponent<ProductInstaller>());
        // No launcher chooses an exercise: the start runs the one the settings name (its
        // scenario decides the traffic).
        StartExercise.Choose(sceneContext);
        sceneContext.Installers.Add(StartTraffic.AddTrafficInstaller(scene));
        sceneContext.Installers.Add(StartVehicle.AddDataBusInstaller(scene));
        sceneContext.Installers.Add(StartVehicle.AddVehicleInstaller(scene));
        sceneContext.Installers.Add(StartEnvironment.AddEnvironmentInstaller(scene));
        StartSnow.AddToScene(scene);
        sceneContext.Installers.Add(StartInfractions.AddInfractionInstaller(scene));
        StartPassengers.AddToScene(scene, sceneContext);
        sceneContext.Installers.Add(StartReplay.AddReplayInstaller(scene));
        sceneContext.Installers.Add(StartHud.AddHudInstaller(scene));
        var scenery = scene.AddComponent<Assets.platform.installers.SceneryServiceInstaller>();
        scenery.ScenesData = ScriptableObject.CreateInstance<TellaDor.Services.SceneryService.ScenesDataSetting>();
        scenery.ScenesDataVR = ScriptableObject.CreateInstance<TellaDor.Services.SceneryService.ScenesDataSetting>();
        sceneContext.Installers.Add(scenery);
        // The replay station's cameras follow the replay, so a replay station without a replay
        // has none. The instructor's PI/PO cameras are ready once the trainee's station has sent
        // its pivots, so until then the instructor's load waits.
        if (ProjectContext.Instance != null && (!SimMode.IsReplayMode() || StartReplay.ReplayFilePath() != null))
        {
            sceneContext.Installers.Add(StartCameras.AddCameraInstaller(scene));
            sceneContext.Installers.Add(StartVR.AddSceneVRInstaller(scene));
            // The mirrors' frame-rate service renders through the camera service, which the TM
            // product's scene does not have.
            if (JALTALORMonoInstaller.Configuration.GetValue("Product_Key") != "TM")
                sceneContext.Installers.Add(StartCameras.AddRearviewInstaller(scene));
        }
        StartTrainingManager.AddToScene(scene, sceneContext);
        StartCulling.AddCulling(scene);
        sceneContext.Installers.Add(StartVR.AddLeapInstaller(scene));
        // A product with deformable meshes runs the mining scene, whose installer binds the
        // deformable terrain service.
        if (JALTALORMonoInstaller.Configuration.TryGetValue("Product_Has_DeformableMeshes", out bool deformableMeshes) && deformableMeshes)
            sceneContext.Installers.Add(StartTerrain.AddDeformableTerrainInstaller(scene));
        // The instructor station's scene also holds the instructor's hot-key proxies, and so does
        // the trainee's, whose input takes the instructor's events (NetControllerForRewired); the
        // TM product's has no camera service for them. The project context, which reads the
        // station's mode, comes up before any scene.
        if (ProjectContext.Instance != null && (SimMode.IsInstructorMode() || SimMode.IsSimulationMode() && JALTALORMonoInstaller.Configuration.GetValue("Product_Key") != "TM"))
            sceneContext.Installers.Add(scene.AddComponent<PIInputProxyInstaller>());
        StartNetwork.Start();
        scene.SetActive(true);
        return sceneContext;
    }

    /// <summary>
    /// What the input manager's data gives the station's player (named once the input installer
    /// has read it): the custom controller that the instructor's events press, with its map, a
    /// button for each action the instructor's panels send (its actions, the failures, the repair).
    /// </summary>
    public class InputManagerData : MonoInstaller
    {
        public override void InstallBindings()
        {
            var player = Rewired.ReInput.players.GetPlayer(Container.ResolveId<string>("InputPlayerName"));
            var actions = System.Enum.GetValues(typeof(TellaDor.Input.Actions.Action)).Cast<int>().Concat(new[] { StartVehicle.PunctureButton, StartVehicle.EngineFailureButton, 198 });
            var controller = new Rewired.CustomController();
            player.controllers.AddController(controller, true);
            player.controllers.maps.AddMap(controller, new Rewired.ControllerMap(Rewired.ControllerType.Custom, actions.Select((action, element) => new Rewired.ActionElementMap(element, action)).ToArray()));
        }
    }

    /// <summary>
    /// Sets a serialized field as the prefab's saved value would.
    /// </summary>
    internal static void Serialize(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
    }

    private static GameObject NewPrefab(string path)
    {
        var prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
        Resources.Register(path, prefab);
        return prefab;
    }
}
