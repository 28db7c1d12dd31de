using System.Collections.Generic;
using System.IO;
using TellaDor.HUD;
using TellaDor.Services;
using TellaDor.Services.Registry;
using TellaDor.Services.Replay;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// The scene's replay part, built in code: the replay installer with its prefabs, the registry
/// of the replayable prefabs (the user vehicle's model and the replay services object, which
/// carries the environment and infraction recorders) and the replay services object in the
/// scene. A simulation records them; the replay mode opens the replay file first (as the replay
/// browser would), shows the replay controls once the scene is loaded and logs the playback.
/// </summary>
public static class StartReplay
{
    public const string ReplayServicesObject = "ReplayServices";
    public const string ReplayScreen = "Replay";

    public static ReplayInstaller AddReplayInstaller(GameObject scene)
    {
        var model = Resources.Load<GameObject>(StartVehicle.ModelEntity.ToBundlePrefabString());
        var services = new GameObject(ReplayServicesObject);
        services.AddComponent<ReplayServicesDescriptor>();
        var registry = new GameObject("RegistryService").AddComponent<RegistryService>();
        registry.registrables = new List<RegistrableIdentity> { Registrable(model, StartVehicle.ModelEntity), Registrable(services, ReplayServicesObject) };
        EngineHost.MakeAsset(registry.gameObject);
        EngineHost.MakeAsset(services);
        Object.Instantiate(services).name = ReplayServicesObject;

        var installer = scene.AddComponent<ReplayInstaller>();
        installer.registryServicePrefab = registry.gameObject;
        installer.replayRecordServicePrefab = Prefab<ReplayRecordService>("ReplayRecordService");
        var order = ServicesInitializationList.SceneInitializationOrder;
        order.Remove(typeof(ISceneReplayService));
        if (SimMode.IsReplayMode() && ReplayFilePath() != null)
        {
            // The replay deletes the live vehicle's model and makes the replay's vehicles, whose
            // lights the environment takes: it starts once the vehicle is there and before the
            // environment.
            if (!order.Contains(typeof(VehicleDynamics.IVehicleService))) order.Add(typeof(VehicleDynamics.IVehicleService));
            order.Add(typeof(ISceneReplayService));
            installer.replaySceneServicePrefab = Prefab<ReplaySceneService>("ReplaySceneService");
            OpenReplayFile(ReplayFilePath());
            AddReplayScreen();
            scene.AddComponent<ReplayStation>();
        }
        return installer;
    }

    /// <summary>
    /// The replay to play: the context variable ReplayFilePath (which the replay browser sets),
    /// else the setting Configuration_ReplayFilePath; null when none is named, and a replay
    /// station then has no replay to play.
    /// </summary>
    public static string ReplayFilePath()
    {
        var path = ProjectContext.Instance.Container.Resolve<IContextService>().GetVariableValue<string>("ReplayFilePath");
        if (string.IsNullOrEmpty(path)) JALTALORMonoInstaller.Configuration.TryGetValue("Configuration_ReplayFilePath", out path);
        return string.IsNullOrEmpty(path) ? null : path;
    }

    private static RegistrableIdentity Registrable(GameObject prefab, string guid)
    {
        var identity = prefab.AddComponent<RegistrableIdentity>();
        StartScene.Serialize(identity, "m_GUID", guid);
        StartScene.Serialize(identity, "registryTypes", new List<RegistryType> { RegistryType.Replay });
        return identity;
    }

    private static GameObject Prefab<T>(string name) where T : Component
    {
        var prefab = new GameObject(name);
        prefab.AddComponent<T>();
        EngineHost.MakeAsset(prefab);
        return prefab;
    }

    /// <summary>
    /// Opens the replay file and makes its exercise the current one. A file that cannot be
    /// opened leaves the replay service to report it.
    /// </summary>
    private static void OpenReplayFile(string path)
    {
        var project = ProjectContext.Instance.Container;
        try
        {
            if (!project.Resolve<ReplayFileManager>().ReadExerciseConfigurationAndKeepOpen(path, out ReplayExercise exercise)) return;
            var context = project.Resolve<IContextService>();
            context.CurrentExerciseConfiguration = exercise.exerciseConfiguration;
            context.ModifiedExerciseParameteres = exercise.ExerciseParams;
        }
        catch (IOException e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// The replay screen: the replay controls (play and pause buttons, position slider, time).
    /// </summary>
    private static void AddReplayScreen()
    {
        var screen = new GameObject(ReplayScreen);
        screen.AddComponent<HSCR_ReplayScreen>();
        var panel = Child(screen, "ReplayControls");
        var controls = panel.AddComponent<HDES_Replay>();
        controls.slider = Child(panel, "ReplaySlider").AddComponent<HSlider>();
        controls.playButton = Child(panel, "ReplayPlay").AddComponent<HEventButton>();
        controls.pauseButton = Child(panel, "ReplayPause").AddComponent<HEventButton>();
        controls.replayTime = Child(panel, "ReplayTime").AddComponent<Text>();
        controls.labelInformation = Child(panel, "ReplayInformation").AddComponent<Text>();
        EngineHost.MakeAsset(screen);
        Resources.Register(ReplayScreen, screen);
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// What the replay station shows: the replay controls once the scene is loaded, and in the
    /// log the playback (played and paused, rewound, and each second the replayed user vehicle's
    /// position and its speed between two such lines, and where the driving camera is).
    /// </summary>
    private class ReplayStation : MonoBehaviour
    {
        [Inject] private IOrchestrator orchestrator;
        [Inject] private IGUIService guiService;
        [Inject] private ReplaySceneService replay;
        [InjectOptional] private IAWSCameraService cameras;

        private bool playing;
        private bool markDue;
        private int lastIndex;
        private float nextLog;
        private Vector3 markPosition;
        private int markIndex;

        private void Start()
        {
            orchestrator.OnLoadComplete += OnLoadComplete;
            replay.OnReplayPlay += OnPlay;
            replay.OnReplayPause += OnPause;
        }

        private void OnLoadComplete()
        {
            orchestrator.OnLoadComplete -= OnLoadComplete;
            guiService.ChangeScreen(ReplayScreen);
            Debug.Log(string.Format("Replay loaded: {0:0.00} s, {1} graphic vehicles", replay.LastReplayTime, Vehicles().Count));
        }

        private List<GameObject> Vehicles() => replay.GraphicVehicles ?? new List<GameObject>();

        private float Recorded(int index) => index * replay.ReplayStep;

        private void OnPlay()
        {
            if (playing) return;
            playing = true;
            Debug.Log(string.Format("Replay playing from {0:0.00} s", replay.CurrentReplayTime));
            markDue = true;
        }

        private void OnPause()
        {
            if (!playing) return;
            playing = false;
            Debug.Log(string.Format("Replay paused at {0:0.00} s", replay.CurrentReplayTime));
        }

        private void FixedUpdate()
        {
            if (!replay.IsServiceReady || Vehicles().Count == 0) return;
            var index = replay.CurrentReplayIndex;
            if (index < lastIndex)
            {
                Debug.Log(string.Format("Replay rewound to recorded {0:0.00} s: vehicle at {1}", Recorded(index), Vehicles()[0].transform.position));
                Mark();
            }
            lastIndex = index;
            if (markDue)
            {
                markDue = false;
                Mark();
            }
            if (!playing || replay.CurrentReplayTime < nextLog) return;
            var position = Vehicles()[0].transform.position;
            var speed = Vector3.Distance(position, markPosition) / Mathf.Max(Recorded(index - markIndex), replay.ReplayStep) * 3.6f;
            Debug.Log(string.Format("Replay {0:0.00} s (recorded {1:0.00} s): vehicle at {2}, {3:0.0} km/h{4}", replay.CurrentReplayTime, Recorded(index), position, speed,
                cameras?.MainCamera == null ? "" : ", driving camera at " + cameras.MainCamera.position));
            Mark();
        }

        /// <summary>
        /// Where the next speed is measured from, and when the next line is due.
        /// </summary>
        private void Mark()
        {
            markIndex = replay.CurrentReplayIndex;
            markPosition = Vehicles().Count > 0 ? Vehicles()[0].transform.position : Vector3.zero;
            nextLog = Mathf.Floor(replay.CurrentReplayTime) + 1f;
        }
    }
}
