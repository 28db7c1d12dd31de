using System.Collections.Generic;
using System.Linq;
using MojoSharp.SmartObjects;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.TrainingManager;
using UnityEngine;
using Zenject;

/// <summary>
/// The exercise runtime of a training manager exercise, built in code: the scene service (the
/// exercise's mediator) with its step manager, audio, script objects and prefabs, the station's
/// outputs it resets at the end, the training manager's options and goals, and the exercise's
/// items placed in the scene as its smart objects. The launcher marks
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
                PlaceItems(service, ProjectContext.Instance.Container.Resolve<IContextService>().CurrentExerciseConfiguration.TrainingManagerExercise);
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
    /// The exercise's items, each a copy of its prefab at its pose, named as the exercise names it,
    /// active when enabled, and added to the script context as a smart object: assets by their
    /// prefab's name, LogSim assets, pallets (also the scene's pallets), spawn points and triggers
    /// (shown when visible).
    /// </summary>
    private static void PlaceItems(TrainingManagerSceneService service, TrainingManager.TmExercise tm)
    {
        var prefabs = ItemPrefabs();
        GameObject Place(string prefab, string name, string kind, Vector3 position, Vector3 angle, Vector3? size, bool enabled)
        {
            var item = Object.Instantiate(prefabs[prefab], position, Quaternion.Euler(angle));
            item.name = name;
            if (size.HasValue && size.Value != Vector3.zero) item.transform.localScale = size.Value;
            item.SetActive(enabled);
            service.AddSmartObject(item.GetComponent<SmartObject>());
            if (kind == "Pallet") service.SceneTMPallets[name] = item;
            Debug.Log("Training manager exercise: placed " + name + " (" + kind + ") at " + position + (enabled ? "" : ", disabled"));
            return item;
        }
        foreach (var a in tm.Assets) Place(a.Prefab, a.Name, "Asset", a.Position, a.Angle, a.Size, a.Enabled);
        foreach (var a in tm.LogSimAssets) Place(a.Prefab, a.Name, "LogSimAsset", a.Position, a.Angle, a.Size, a.Enabled);
        foreach (var p in tm.Pallets) Place("Pallet", p.Name, "Pallet", p.Position, p.Angle, null, p.Enabled);
        foreach (var s in tm.SpawnPoints) Place("SpawnPoint", s.Name, "SpawnPoint", s.Position, s.Angle, null, s.Enabled);
        foreach (var t in tm.Triggers)
            Place("Trigger", t.Name, "Trigger", t.Position, t.Angle, t.Size, t.Enabled).GetComponent<MeshRenderer>().enabled = t.Visible;
    }

    /// <summary>
    /// The runtime's item prefabs, by the names the editor gives them: a model with its collider
    /// (a trigger zone for a trigger) and its kind of smart object.
    /// </summary>
    private static Dictionary<string, GameObject> ItemPrefabs()
    {
        var prefabs = new Dictionary<string, GameObject>();
        foreach (var name in new[] { "Cone", "Indication", "Crate", "Pallet", "SpawnPoint", "Trigger" })
        {
            var prefab = new GameObject(name);
            prefab.AddComponent<MeshRenderer>().sharedMaterial = new Material((Shader)null);
            prefab.AddComponent<BoxCollider>().isTrigger = name == "Trigger";
            if (name == "Trigger") prefab.AddComponent<SmartTrigger>();
            else if (name == "SpawnPoint") prefab.AddComponent<SmartSpawnPoint>();
            else prefab.AddComponent<SmartObject>();
            EngineHost.MakeAsset(prefab);
            prefabs[name] = prefab;
        }
        return prefabs;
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
