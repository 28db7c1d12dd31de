// The driving, instructor and replay camera services and the
// frame-rate-driven rendering, through the program's camera installer.
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using TellaDor.SimulatorModes;
using TellaDor.Services.Patterns;
using UnityEngine;
using VehicleDynamics;
using Xunit;
using Zenject;

/// <summary>
/// Most tests rebuild the camera services through the installer over a running simulation and read
/// back cameras, pivots, events and log lines.
/// </summary>
public class CameraServiceTests
{
    /// <summary>
    /// The camera installer as the start builds it, installed again over the running scene (whose
    /// own camera service is removed first) for the station mode given.
    /// </summary>
    private static DiContainer Cameras(Simulation sim, Mode mode = Mode.Simulation, System.Action<DiContainer> scene = null)
    {
        // Unity destroys objects at the end of the frame, so a frame is run before the new
        // installer binds a fresh service.
        Object.Destroy(((MonoBehaviour)sim.Resolve<IAWSCameraService>()).gameObject);
        EngineHost.RunFrame();
        // The installation mode is static and set before the installer binds, so the mode given
        // picks which camera services get bound.
        SimMode.InstallationMode = mode;
        var container = sim.Container.CreateSubContainer();
        // The optional hook lets a test bind extra services, such as a replay, into the
        // sub-container before the installer runs.
        scene?.Invoke(container);
        var installer = StartCameras.AddCameraInstaller(new GameObject("Cameras"));
        // The installer is injected from the sub-container and installs its bindings into it;
        // callers resolve the new services from the returned container.
        container.Inject(installer);
        installer.InstallBindings();
        return container;
    }

    /// <summary>
    /// A new exercise configuration built from an empty template, passed to InitializeInScene.
    /// </summary>
    private static IExerciseConfiguration Exercise() => new ExerciseConfiguration(new ExerciseTemplate());

    [Fact]
    public void TheDrivingCameraSitsOnTheDriverPivotAndAnnouncesItself()
    {
        var sim = Simulation.Start();
        var service = sim.Resolve<IAWSCameraService>();
        var model = sim.Resolve<IVehicleService>().MainVehicle.Model3D;

        // The assertions pin the chain model, DriverPivot, logic camera, and the pivot the service
        // reports is that same DriverPivot.
        var camera = (LogicCamera)service.MainLogicCamera;
        Assert.True(service.IsServiceReady);
        Assert.Equal("LogicCamera [Simulation]", camera.name);
        Assert.Equal("DriverPivot", camera.transform.parent.name);
        Assert.Same(model.transform, camera.transform.parent.parent);
        Assert.Equal(CAMERA_BEHAVIOUR.SIM_DRIVER, camera.CurrentBehaviour.Behaviour);
        Assert.Same(camera.transform.parent.gameObject, service.CurrentPivot);
        Assert.Contains("AWSCameraService Creating Driving Camera with setting [LogicCameraSetting: Id=Simulation, FieldOfView=60]", sim.Log);
        Assert.Contains("AWSCameraService Next Pivot [DRIVING]", sim.Log);
        Assert.Contains(sim.Log, l => l.StartsWith("AWSCameraService SendCameras [UserVehicleExternalCameraPivots"));
        Assert.Contains(sim.Log, l => l.StartsWith("AWSCameraService SendCameras [UserVehicleModel3D"));
    }

    [Fact]
    public void TheInstructorGetsPIAndPOCamerasFollowingTheTraineeAndSwitchesThemApart()
    {
        var sim = Simulation.Start();
        // Instructor mode yields the PI/PO service; after two frames both cameras smooth-follow
        // the trainee's model and the clone-view event reports true, while IsServiceReady stays
        // false.
        var service = Cameras(sim, Mode.Instructor).Resolve<IAWSPIPOCameraService>();
        var model = sim.Resolve<IVehicleService>().MainVehicle.Model3D;
        bool? cloned = null;
        service.OnCloneViewChanged += clone => cloned = clone;

        service.InitializeInScene(Exercise());
        EngineHost.RunFrames(2);

        Assert.Equal("LogicCamera [PI]", service.PICamera.name);
        Assert.Equal("LogicCamera [PO]", service.POCamera.name);
        foreach (var camera in new[] { service.PILogicCamera, service.POLogicCamera })
        {
            Assert.Equal(CAMERA_BEHAVIOUR.SMOOTH_FOLLOW, camera.CurrentBehaviour.Behaviour);
            Assert.Same(model, camera.CurrentBehaviour.Target);
        }
        Assert.True(cloned);
        Assert.False(service.IsServiceReady);

        var changes = new List<(string, string)>();
        service.OnCameraPivotChanged += (camera, pivot, type) => changes.Add((camera.CameraGameObject.name, pivot.Id));
        // Applying the external camera to PO only switches PO to PARENT with setting PO and leaves
        // PI following.
        service.UpdateCameras(CAMERA_TYPES.EXTERNAL_CAMERA, APPLY_ON_CAMERA.PO_CAMERA, false);
        Assert.Equal(CAMERA_BEHAVIOUR.PARENT, service.POLogicCamera.CurrentBehaviour.Behaviour);
        Assert.Equal(CAMERA_BEHAVIOUR.SMOOTH_FOLLOW, service.PILogicCamera.CurrentBehaviour.Behaviour);
        Assert.Equal("PO", service.POLogicCamera.Setting.Id);

        // ChangePOViewToPI returns PO to following; the pivot-changed events record RearPivot and
        // then DriverPivot, both for PO.
        service.ChangePOViewToPI();
        Assert.Equal(CAMERA_BEHAVIOUR.SMOOTH_FOLLOW, service.POLogicCamera.CurrentBehaviour.Behaviour);
        Assert.Equal(new[] { ("LogicCamera [PO]", "RearPivot"), ("LogicCamera [PO]", "DriverPivot") }, changes);
    }

    [Fact]
    public void TheInstructorsTrafficSceneAndHeadOutKeysFindTheirPivotsOnTheModel()
    {
        var sim = Simulation.Start();
        var service = Cameras(sim, Mode.Instructor).Resolve<IAWSPIPOCameraService>();
        service.InitializeInScene(Exercise());
        EngineHost.RunFrames(2);

        // Each pivot type must resolve to the pivot with that id on the model, read from PI's
        // current behaviour after each SetCamera.
        foreach (var (type, id) in new[] { (PIVOT_TYPE.TRAFFIC, "TrafficPivot"), (PIVOT_TYPE.SCENE, "ScenePivot"), (PIVOT_TYPE.HEAD_OUT, "HeadOutPivot") })
        {
            service.SetCamera(type);
            Assert.Equal(id, service.PILogicCamera.CurrentBehaviour.Pivot.Id);
        }
    }

    /// <summary>A replay of the given length (s) that plays where it is told and reports seeks.</summary>
    internal class ReplayScene : TellaDor.Services.Replay.ISceneReplayService
    {
        public string ServiceName => "replay";
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed { add { } remove { } }
        public List<GameObject> GraphicVehicles => null;
        /// <summary>
        /// Ready sets readiness and raises OnServiceReady, so the test decides when the replay
        /// becomes available.
        /// </summary>
        public void Ready() { IsServiceReady = true; OnServiceReady?.Invoke(this); }
        public event TellaDor.Services.Replay.ReplayProgress OnReplayProgress;
        public bool IsPlaying { get; set; }
        public float CurrentReplayTime { get; set; }
        public float LastReplayTime { get; set; } = 120f;
        /// <summary>
        /// Normalized time is current over last; 60 s into the default 120 s replay is 0.5.
        /// </summary>
        public float CurrentReplayNormalized => CurrentReplayTime / LastReplayTime;
        /// <summary>
        /// StartReplay takes normalized time, so 0.25 starts at 30 s.
        /// </summary>
        public void StartReplay(float normalizedTime) { IsPlaying = true; CurrentReplayTime = normalizedTime * LastReplayTime; }
        public void PauseReplay() => IsPlaying = false;
        public void StopReplay() => IsPlaying = false;
        /// <summary>
        /// GoToIndex takes seconds and reports progress as normalized time; RewindToIndex takes
        /// normalized time and reports nothing.
        /// </summary>
        public void GoToIndex(float time) { CurrentReplayTime = time; OnReplayProgress?.Invoke(CurrentReplayNormalized); }
        public void RewindToIndex(float timeNormalized) => CurrentReplayTime = timeNormalized * LastReplayTime;
        public float GetRealTimeCurrentPositionSlider(float timeNormalized) => timeNormalized * LastReplayTime;
        public GameObject GetReplayObjectById(int id) => null;
        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration) { }
        public void OnExerciseEndInScene() { }
        public void FinalizeInScene() { }
    }

    [Fact]
    public void ReplayCamerasWaitForTheReplayAndThenSitOnTheDrivingPivot()
    {
        var sim = Simulation.Start();
        var replay = new ReplayScene();
        // Replay mode, with the replay object bound into the sub-container through the hook.
        var service = Cameras(sim, Mode.Replay, c => c.Bind<TellaDor.Services.Replay.ISceneReplayService>().FromInstance(replay)).Resolve<IAWSPIPOCameraService>();
        bool created = false;
        service.OnCameraCreated += () => created = true;

        service.InitializeInScene(Exercise());
        // Fifty frames with the replay not ready: no camera is created and the service stays not
        // ready.
        EngineHost.RunFrames(50);
        Assert.False(created || service.IsServiceReady);

        var replayed = new GameObject("ReplayedVehicle");
        // The replayed vehicle's identity gets the Replay registry type, set by name through
        // Machines.Set, and pivots are added before it is created through the creation service,
        // which yields the clone the cameras use.
        Machines.Set(replayed.AddComponent<TellaDor.Services.Registry.RegistrableIdentity>(), "registryTypes", new List<TellaDor.Services.Registry.RegistryType> { TellaDor.Services.Registry.RegistryType.Replay });
        StartCameras.AddVehiclePivots(replayed, new GameObject("Unused"));
        sim.Resolve<IGameObjectCreationService>().Create(replayed);
        replay.Ready();
        // After Ready and 26 frames both replay cameras exist, and PI and PO share the clone's
        // DriverPivot, with PO parented to it.
        EngineHost.RunFrames(26);

        Assert.True(created && service.IsServiceReady);
        Assert.Equal("LogicCamera [PIReplayDriving]", service.PICamera.name);
        Assert.Equal("LogicCamera [POReplayDriving]", service.POCamera.name);
        var pivot = service.PILogicCamera.CurrentBehaviour.Pivot;
        Assert.Equal("DriverPivot", pivot.Id);
        Assert.Equal("ReplayedVehicle(Clone)", pivot.transform.parent.name);
        Assert.Same(pivot, service.POLogicCamera.CurrentBehaviour.Pivot);
        Assert.Equal(CAMERA_BEHAVIOUR.PARENT, service.POLogicCamera.CurrentBehaviour.Behaviour);
    }

    private class RenderCount : MonoBehaviour
    {
        public int Renders;
        /// <summary>
        /// Unity sends OnPostRender to scripts on a camera's object after that camera renders, so
        /// this counts its renders.
        /// </summary>
        private void OnPostRender() => Renders++;
    }

    /// <summary>
    /// Creates a camera subscribed to the service at the given priority and returns its render
    /// counter.
    /// </summary>
    private static RenderCount RearView(IFrameRateService service, TellaDor.Services.FrameRateService.Priority priority)
    {
        var camera = new GameObject("RearView " + priority).AddComponent<Camera>();
        service.SubscribeCamera(camera, priority, null);
        return camera.gameObject.AddComponent<RenderCount>();
    }

    [Fact]
    public void SubscribedCamerasRenderFromTheServiceAndSecondaryOnesOnlyNearlyStopped()
    {
        // A lift product's scene has no frame-rate service of its own: the test's is the first.
        var sim = Simulation.Start(("Product_Key", "Lift"));
        var frameRate = new GameObject("FrameRateService");
        var meter = frameRate.AddComponent<TellaDor.Services.FrameRateService.FPSCounter>();
        var service = sim.Container.InstantiateComponent<TellaDor.Services.FrameRateService.FrameRateService>(frameRate);
        service.FpsCounter = meter;
        // The counter and a default FrameRateSetting are assigned by hand before
        // InitializeInScene.
        service.FrameRateSetting = ScriptableObject.CreateInstance<TellaDor.Services.FrameRateService.FrameRateSetting>();
        var main = RearView(service, TellaDor.Services.FrameRateService.Priority.HIGH);
        var secondary = RearView(service, TellaDor.Services.FrameRateService.Priority.LOW);

        service.InitializeInScene(Exercise());
        EngineHost.RunFrames(10);

        Assert.True(service.IsServiceReady);
        // The high-priority camera is disabled yet renders nearly every frame, so its renders come
        // from the service; while stopped, both cameras render at least 9 of 10 frames.
        Assert.False(main.GetComponent<Camera>().enabled);
        Assert.True(main.Renders >= 9);
        Assert.True(secondary.Renders >= 9);

        // Once the vehicle exceeds 5 km/h, the main camera still renders at least 9 of 10 frames
        // and the low-priority one not at all.
        sim.StartDriving();
        Rewired.ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(100);
        Assert.True(sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleRigidbody.SpeedInKilometersPerHour() > 5f);
        int mainBefore = main.Renders, secondaryBefore = secondary.Renders;
        EngineHost.RunFrames(10);

        Assert.True(main.Renders >= mainBefore + 9);
        Assert.Equal(secondaryBefore, secondary.Renders);
    }

    [Fact]
    public void ABusGetsAPassengerViewThatExternalViewsHideAndARespawnBringsBackWithTheDrivingCamera()
    {
        var sim = Simulation.Start();
        var vehicle = sim.Resolve<IVehicleService>();
        // isBus is set before the cameras are rebuilt, so the new service creates a passenger
        // camera.
        vehicle.StaticInfo.UserVehicle.isBus = true;
        var service = Cameras(sim).Resolve<IAWSCameraService>();

        service.InitializeInScene(Exercise());
        var passenger = GameObject.Find("LogicCamera [Passenger]").GetComponentInChildren<Camera>();
        var main = (LogicCamera)service.MainLogicCamera;
        // The passenger camera renders to the container's passengerCamera texture and starts
        // disabled.
        Assert.Same(sim.Container.ResolveId<RenderTexture>("passengerCamera"), passenger.targetTexture);
        Assert.False(passenger.enabled);
        Assert.Equal("DriverPivot", service.CurrentPivot.name);

        // Enabling it also activates the PassengerCamScreen clone under the special screen
        // service.
        service.EnablePassengerCamera(true);
        var screen = ((SpecialScreenService)sim.Resolve<ISpecialScreenService>()).transform.Find("PassengerCamScreen(Clone)");
        Assert.True(passenger.enabled && screen.gameObject.activeSelf);

        // An external view moves the main camera to RearPivot with the SimulationExternal setting
        // and hides the passenger camera and its screen.
        service.SetCamera(PIVOT_TYPE.EXTERNAL);
        Assert.Equal("RearPivot", main.transform.parent.name);
        Assert.Equal("SimulationExternal", main.Setting.Id);
        Assert.False(passenger.enabled || screen.gameObject.activeSelf);

        // A spawn request restores DriverPivot and the Simulation setting and brings the passenger
        // view back.
        sim.Resolve<SignalBus>().Fire(new TellaDor.Signals.SpawnRequestedSignalByVectorQuaternion(Vector3.zero, Quaternion.identity));
        Assert.Equal("DriverPivot", main.transform.parent.name);
        Assert.Equal("Simulation", main.Setting.Id);
        Assert.True(passenger.enabled && screen.gameObject.activeSelf);
    }

    [Fact]
    public void ASecondServiceFailsAndUnknownBehavioursOrPositionsAreRefused()
    {
        var sim = Simulation.Start();
        var service = (AWSCameraService)sim.Resolve<IAWSCameraService>();
        var second = sim.Container.InstantiateComponent<AWSCameraService>(new GameObject("SecondCameraService"));
        string failure = null;
        // The failure handler joins code, message and text, so the expected string means code 19
        // and message 1.
        second.OnServiceFailed += (s, code, message, text) => failure = code + "/" + message + " " + text;

        second.InitializeInScene(Exercise());

        Assert.Equal("19/1 Service TellaDor.Services.AWSCameraService has been instanced twice", failure);
        Assert.Null(second.MainLogicCamera);
        // ORBITAL is not available, so ChangeBehaviour throws instead of switching.
        var error = Assert.Throws<TellaDor.Exceptions.JALTALORException>(() => service.ChangeBehaviour(CAMERA_BEHAVIOUR.ORBITAL, service.gameObject, null));
        Assert.Contains("Behaviour of type [ORBITAL] not found", error.Message);

        // No external pivot exists at position 5, so the service logs and keeps DriverPivot; a
        // driving pivot at position 0 instead leaves no current pivot and a BLOCK_TRANSFORM
        // camera.
        service.SetCamera(PIVOT_TYPE.EXTERNAL, 5);
        Assert.Contains("The are no pivot with this settings position 5 and pivot type EXTERNAL", sim.Log);
        Assert.Equal("DriverPivot", service.CurrentPivot.name);
        service.SetCamera(PIVOT_TYPE.DRIVING, 0);
        Assert.Null(service.CurrentPivot);
        Assert.Equal(CAMERA_BEHAVIOUR.BLOCK_TRANSFORM, service.MainLogicCamera.CurrentBehaviour.Behaviour);
    }

    /// <summary>
    /// Builds camera settings holding one MAIN logic camera setting with the given id and one
    /// driver behaviour data with ID driver.
    /// </summary>
    private static TellaDor.Vehicles.VehicleCameraSettings CameraSettings(string mainId)
    {
        var settings = ScriptableObject.CreateInstance<TellaDor.Vehicles.VehicleCameraSettings>();
        var main = ScriptableObject.CreateInstance<LogicCameraSetting>();
        main.Id = mainId;
        main.CameraType = LOGIC_CAMERAS.MAIN;
        settings.CameraSettings.Add(main);
        var driver = ScriptableObject.CreateInstance<SimDriverParentTransformBehaviourData>();
        driver.ID = "driver";
        settings.BehaviourData.Add(driver);
        return settings;
    }

    [Fact]
    public void CameraSettingsComeFromTheProductAssetUnlessTheVehicleHasItsOwn()
    {
        // The product asset is registered under a resources path before the start and named by
        // Product_Camera_Settings, so the main camera takes its id.
        var sim = Simulation.Start(() => Resources.Register("Cameras/Product", CameraSettings("ProductCab")), ("Product_Camera_Settings", "Cameras/Product"));
        Assert.Equal("LogicCamera [ProductCab]", sim.Resolve<IAWSCameraService>().MainCamera.name);

        // Once the cameras are rebuilt, the vehicle's own settings win over the product asset.
        sim.Resolve<IVehicleService>().StaticInfo.UserVehicle.cameraSettings = CameraSettings("VehicleCab");
        var service = Cameras(sim).Resolve<IAWSCameraService>();
        service.InitializeInScene(Exercise());
        Assert.Equal("LogicCamera [VehicleCab]", service.MainCamera.name);

        // A TM product start binds no camera service at all.
        var tm = Simulation.Start(("Product_Key", "TM"));
        Assert.False(tm.Container.HasBinding<IAWSCameraService>());
    }
}
