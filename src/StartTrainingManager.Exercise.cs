using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using Zenject;

/// <summary>
/// The exercise runtime of a training manager exercise, built in code: the scene service (the
/// exercise's mediator) with its step manager, audio, script objects and prefabs, the station's
/// outputs it resets at the end, and the training manager's options and goals. The launcher marks
/// the exercise as a training manager one (context variable ExerciseType), so the scene service
/// starts it once the scene is loaded.
/// </summary>
public static partial class StartTrainingManager
{
    /// <summary>
    /// The exercise scene's training manager bindings.
    /// </summary>
    public class ExerciseInstaller : MonoInstaller
    {
        public GameObject ScenePrefab;

        public override void InstallBindings()
        {
            Container.Bind<IOutputService>().To<OutputService>().AsSingle();
            Container.BindInterfacesAndSelfTo<TrainingManagerSceneService>().FromComponentInNewPrefab(ScenePrefab).AsSingle();
        }
    }

    public static ExerciseInstaller AddExerciseInstaller(GameObject scene, SceneContext sceneContext)
    {
        var context = ProjectContext.Instance.Container.Resolve<IContextService>();
        context.SetVariableValue("ExerciseType", true);
        var installer = scene.AddComponent<ExerciseInstaller>();
        installer.ScenePrefab = CreateScenePrefab();
        sceneContext.PostResolve += () =>
        {
            var container = sceneContext.Container;
            var service = container.Resolve<TrainingManagerSceneService>();
            // The exercise's goals are declared to its script context, as its scripts would (the
            // script library stand-in runs none), so the goals panel finds their objectives.
            service.OnServiceReady += _ =>
            {
                foreach (var goal in container.Resolve<ITrainingManagerGlobalService>().GetObjectives())
                    service.DeclareObjective(goal);
            };
            // Heard after the scene service's own handler, which starts the exercise.
            service.OnServiceReady += _ => container.Resolve<IOrchestrator>().OnLoadComplete += () => ReportStart(container, service);
        };
        return installer;
    }

    /// <summary>
    /// The training manager's part of the exercise scene: the scene service with its step
    /// manager, audio, script objects and prefabs.
    /// </summary>
    public static GameObject CreateScenePrefab()
    {
        var scene = new GameObject("TrainingManagerSceneService");
        var service = scene.AddComponent<TrainingManagerSceneService>();
        var stepManager = scene.AddComponent<TrainingManagerStepManager>();
        var audio = scene.AddComponent<TrainingManagerAudioManager>();
        StartScene.Serialize(audio, "audioSource", scene.AddComponent<AudioSource>());
        StartScene.Serialize(service, "stepManager", stepManager);
        StartScene.Serialize(service, "audioManager", audio);
        scene.AddComponent<MojoSharp.MojoManager>();
        scene.AddComponent<MojoSharp.SmartObjects.SmartExercise>();
        scene.AddComponent<MojoSharp.SmartObjects.SmartUserVehicle>();
        scene.AddComponent<TrainingManagerScenePrefabs>();
        EngineHost.MakeAsset(scene);
        return scene;
    }

    /// <summary>
    /// An exercise is a training manager one when its training manager part holds something the
    /// runtime plays: goals, placed items, scripts or routes. Its infractions and licence points
    /// alone price any exercise's faults.
    /// </summary>
    public static bool HasTrainingManagerExercise(IExerciseConfiguration exercise)
    {
        var tm = exercise?.TrainingManagerExercise;
        return tm != null && (tm.Goals.Count > 0 || tm.Assets.Count > 0 || tm.LogSimAssets.Count > 0 || tm.Triggers.Count > 0
            || tm.Pallets.Count > 0 || tm.SpawnPoints.Count > 0 || tm.RuntimeScripts.Count > 0 || tm.UserVehicleScripts.Count > 0
            || tm.Routes.UserVehicle.Points.Count > 0 || tm.Routes.TrafficRoutes.Count > 0);
    }

    private static void ReportStart(DiContainer container, TrainingManagerSceneService service)
    {
        var goals = container.Resolve<ITrainingManagerGlobalService>().GetObjectives();
        Debug.Log("Training manager exercise started: " + (service.SmartExercise.ExerciseUpdateExecute ? "running" : "waiting")
            + ", infraction popups " + (container.Resolve<IInfractionService>().GetDisplayInfractions() ? "on" : "off")
            + ", goals " + string.Join(", ", goals.Select(g => g.Alias + " x" + g.Repetitions)));
    }
}
