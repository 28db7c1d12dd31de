using TellaDor.Dynadvert.Services;
using TellaDor.Services;
using TellaDor.Services.AWSCamera;
using TellaDor.Services.FrameRateService;
using TellaDor.Vehicles;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The scene's camera part, built in code: the screen layout asset that the configuration names,
/// the special-screen service prefab, the vehicle's camera pivots and the camera installer with its
/// service prefabs, logic camera template and camera settings.
/// </summary>
public static class StartCameras
{
    public const string SpecialScreenServicePath = "SpecialScreenService";
    public const string PassengerCameraTexturePath = "PassengerCamera";

    /// <summary>
    /// The screen layouts shipped in `configuration/screens.xml` (one, two and three screens); no
    /// override of the logic camera settings; the special-screen service prefab and the product's
    /// special screens: the passenger camera's screen, a camera showing the texture that the
    /// passenger camera renders into.
    /// </summary>
    public static void RegisterAssets()
    {
        foreach (var layout in System.Xml.Linq.XDocument.Load(Application.dataPath + "/configuration/screens.xml").Root.Elements("ScreensConfiguration"))
        {
            var screens = ScriptableObject.CreateInstance<ScreensConfiguration>();
            foreach (var screen in layout.Elements("Screen"))
                screens.screens.Add(new ScreenConfiguration { displayIndex = (int)screen.Attribute("display"), resolution = new Vector2((float)screen.Attribute("width"), (float)screen.Attribute("height")),
                    screenPosition = System.Enum.Parse<ScreenConfiguration.ScreenPosition>((string)screen.Attribute("position")) });
            Resources.Register((string)layout.Attribute("path"), screens);
        }
        Resources.Register("Settings/LogicCamerasConfigurableSetting", ScriptableObject.CreateInstance<LogicCamerasConfigurableSetting>());

        var specialScreens = new GameObject(SpecialScreenServicePath);
        specialScreens.AddComponent<SpecialScreenManager>();
        specialScreens.AddComponent<SpecialScreenService>();
        Resources.Register(SpecialScreenServicePath, specialScreens);

        var passengerTexture = new RenderTexture(640, 360, 24) { name = "passengerCamera" };
        Resources.Register(PassengerCameraTexturePath, passengerTexture);
        var passengerScreen = new GameObject("PassengerCamScreen");
        passengerScreen.AddComponent<Camera>();
        var view = new GameObject("PassengerView");
        view.transform.SetParent(passengerScreen.transform, false);
        view.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceCamera;
        view.AddComponent<UnityEngine.UI.RawImage>().texture = passengerTexture;
        var screensSetting = ScriptableObject.CreateInstance<SpecialScreenConfigurableSetting>();
        screensSetting.screens.Add(new SpecialScreenConfigurableSetting.Screen { id = SpecialScreenID.PassengerCam, prefab = passengerScreen });
        Resources.Register("Settings/SpecialScreens", screensSetting);
        EngineHost.MakeAsset(passengerScreen);
    }

    /// <summary>
    /// The vehicle's camera pivots: the driver's and a passenger's seat, a head-out view by the
    /// driver's window, a traffic view ahead and a scene view above on the model, one external view
    /// behind it; both objects carry the network identity their pivots are announced by.
    /// </summary>
    public static void AddVehiclePivots(GameObject model, GameObject externalPivots)
    {
        model.AddComponent<NetworkIdentity>();
        externalPivots.AddComponent<NetworkIdentity>();
        AddPivot(model, "DriverPivot", PIVOT_TYPE.DRIVING, new Vector3(-0.4f, 1.2f, 0.3f));
        AddPivot(model, "PassengerPivot", PIVOT_TYPE.PASSENGER, new Vector3(0.4f, 1.2f, -1f));
        AddPivot(model, "HeadOutPivot", PIVOT_TYPE.HEAD_OUT, new Vector3(-1.1f, 1.3f, 0.3f));
        AddPivot(model, "TrafficPivot", PIVOT_TYPE.TRAFFIC, new Vector3(0f, 2f, 15f));
        AddPivot(model, "ScenePivot", PIVOT_TYPE.SCENE, new Vector3(0f, 20f, -10f));
        AddPivot(externalPivots, "RearPivot", PIVOT_TYPE.EXTERNAL, new Vector3(0f, 3f, -8f));
    }

    /// <summary>
    /// The driver's view that a vehicle's own model asks for on its driver's pivot (a motorbike's
    /// rider view, a backhoe loader's turning seat) with the driver's head where the pivot is, and
    /// the pose it gives the driver's camera.
    /// </summary>
    public static void AddDriverBehaviour(GameObject model, CAMERA_BEHAVIOUR behaviour)
    {
        var pivot = model.transform.Find("DriverPivot").GetComponent<Pivot>();
        pivot.Pivots[0].positionOffset = pivot.transform.localPosition;
        var driver = pivot.gameObject.AddComponent<OverrideBehaviour>();
        driver.Pivots.Add(new OverrideBehaviourType(PIVOT_TYPE.DRIVING) { OverrideCameraBehaviour = behaviour, OverrideCameraBehaviourVR = behaviour });
        VehicleLog.AddProbe(DriverView);
    }

    private static string DriverView(TellaDor.Vehicles.IUserVehicle vehicle)
    {
        foreach (var fsm in Object.FindObjectsOfType<PlayMakerFSM>())
            if (fsm.Fsm.Name == "LogicCamera" && (fsm.Fsm.ActiveStateName == nameof(CAMERA_BEHAVIOUR.SIM_DRIVER_DETACHED) || fsm.Fsm.ActiveStateName == nameof(CAMERA_BEHAVIOUR.ROTATING_SEAT)))
                return string.Format("driver view {0}: camera at {1}, turned {2}", fsm.Fsm.ActiveStateName, fsm.transform.position, fsm.transform.eulerAngles);
        return null;
    }

    private static void AddPivot(GameObject parent, string id, PIVOT_TYPE type, Vector3 position)
    {
        var pivot = new GameObject(id).AddComponent<Pivot>();
        pivot.transform.SetParent(parent.transform, false);
        pivot.transform.localPosition = position;
        pivot.Id = id;
        pivot.Pivots.Add(new PivotTypeIsUsed(type, true));
    }

    /// <summary>
    /// The camera installer in the mode that `Configuration_CameraInstallMode` names (`Standard`
    /// when unset; `Debug` binds the debug camera service, whose prefab holds the camera it keeps,
    /// tagged `Vehicle_AGX`): the camera services' prefabs, a logic camera template with one
    /// environment camera, and a setting and behaviour for each camera the services create.
    /// </summary>
    public static AWSCameraInstallerAGX AddCameraInstaller(GameObject scene)
    {
        var installer = scene.AddComponent<AWSCameraInstallerAGX>();
        JALTALORMonoInstaller.Configuration.TryGetValue("Configuration_CameraInstallMode", out string mode);
        var debugCamera = new GameObject("DebugCamera") { tag = "Vehicle_AGX" }.AddComponent<Camera>();
        var debugCameraService = new GameObject("DebugCameraService").AddComponent<DebugCameraServiceAGX>();
        debugCamera.transform.SetParent(debugCameraService.transform, false);
        debugCameraService.cameraList = new System.Collections.Generic.List<Camera> { debugCamera };
        installer.installSettings = new AWSCameraInstallerAGX.InstallSettings
        {
            mode = string.IsNullOrEmpty(mode) ? AWSCameraInstallerAGX.InstallSettings.InstallMode.Standard : System.Enum.Parse<AWSCameraInstallerAGX.InstallSettings.InstallMode>(mode),
            debugCameraService = Prefab(debugCameraService.gameObject)
        };
        installer.cameraService = Prefab(new GameObject("AWSCameraService"), typeof(AWSCameraService), typeof(AWSCameraConfigurator));
        installer.piCameraService = Prefab(new GameObject("AWSPIPOCameraService"), typeof(AWSPIPOCameraService), typeof(AWSCameraConfigurator));
        installer.replayCameraService = Prefab(new GameObject("AWSReplayCameraService"), typeof(AWSReplayCameraService), typeof(AWSCameraConfigurator));

        var template = new GameObject("LogicCamera");
        template.AddComponent<FsmInjector>();
        var rig = template.AddComponent<PlayMakerFSM>().Fsm;
        template.AddComponent<LogicCamera>();
        template.AddComponent<Perception.CameraPerceptionController>();
        new GameObject("Environment").AddComponent<Camera>().transform.SetParent(template.transform, false);
        installer.logicCameraTemplate = Prefab(template);
        installer.environmentCameraTemplate = Prefab(new GameObject("EnvironmentCamera"), typeof(Camera));
        installer.globalCameraTemplate = Prefab(new GameObject("GlobalCamera"), typeof(Camera));

        installer.cameraSettings = ScriptableObject.CreateInstance<VehicleCameraSettings>();
        foreach (var (id, type) in new[] { ("Simulation", LOGIC_CAMERAS.MAIN), ("SimulationExternal", LOGIC_CAMERAS.EXTERNAL), ("VR", LOGIC_CAMERAS.VR), ("Passenger", LOGIC_CAMERAS.OTHER),
            ("PI", LOGIC_CAMERAS.PI_EXTERNAL), ("PO", LOGIC_CAMERAS.PO_EXTERNAL), ("PIReplayDriving", LOGIC_CAMERAS.PI_DRIVING_REPLAY), ("POReplayDriving", LOGIC_CAMERAS.PO_DRIVING_REPLAY) })
        {
            var setting = ScriptableObject.CreateInstance<LogicCameraSetting>();
            setting.Id = id;
            setting.CameraType = type;
            setting.FieldOfView = 60;
            installer.cameraSettings.CameraSettings.Add(setting);
        }
        installer.cameraSettings.BehaviourData.Add(Behaviour<SimDriverParentTransformBehaviourData>("driver"));
        installer.cameraSettings.BehaviourData.Add(Behaviour<VRBehaviourData>("vr"));
        installer.cameraSettings.BehaviourData.Add(Behaviour<ParentTransformBehaviourData>("parent"));
        installer.cameraSettings.BehaviourData.Add(Behaviour<BlockTransformBehaviourData>("block"));
        var follow = Behaviour<SmoothFollowCameraBehaviourData>("follow");
        follow.Distance = 8f;
        follow.Height = 3f;
        follow.HeightDamping = 2f;
        installer.cameraSettings.BehaviourData.Add(follow);
        installer.cameraSettings.BehaviourData.Add(Behaviour<FreeBehaviourData>("free"));
        installer.cameraSettings.BehaviourData.Add(Behaviour<MotorBikeDriverBehaviourData>("motorbike"));
        installer.cameraSettings.BehaviourData.Add(Behaviour<BackhoeLoaderDriverBehaviourData>("backhoe"));
        AddBehaviourStates(rig, installer.cameraSettings.BehaviourData);
        return installer;
    }

    /// <summary>
    /// The logic camera's FSM: an idle start state, then a state for each behaviour, entered by the
    /// event of the behaviour's name, with the actions that move the camera in it (the driver
    /// turns the view with the camera buttons; parent puts the camera on its data's pivot, which
    /// it then follows; block keeps the camera where its pivot puts it). The actions read the behaviour data from the FSM's variable.
    /// </summary>
    private static void AddBehaviourStates(HutongGames.PlayMaker.Fsm rig, System.Collections.Generic.IEnumerable<AbstractCameraBehaviourData> behaviours)
    {
        rig.Name = "LogicCamera";
        rig.HandleLateUpdate = true;
        rig.Variables.Add<HutongGames.PlayMaker.FsmObject>(LogicCamera.BehaviourDataVariable);
        rig.Variables.Add<HutongGames.PlayMaker.FsmBool>(FreeBehaviour.ENABLE_INPUTS);
        rig.AddState(CAMERA_BEHAVIOUR.NONE.ToString());
        foreach (var behaviour in behaviours)
        {
            var name = behaviour.Behaviour.ToString();
            var state = rig.AddState(name);
            rig.GlobalTransitions.Add(new HutongGames.PlayMaker.FsmTransition { EventName = name, ToState = name });
            var data = new HutongGames.PlayMaker.FsmObject { Name = LogicCamera.BehaviourDataVariable };
            switch (behaviour.Behaviour)
            {
                case CAMERA_BEHAVIOUR.SIM_DRIVER:
                    state.Actions.Add(new CameraRotationByInputAction { RotationSmoothness = 4f, RotationLimitLeft = 60f, RotationLimitRight = 60f, EnableBehaviour = new HutongGames.PlayMaker.FsmBool { Value = true } });
                    break;
                case CAMERA_BEHAVIOUR.VR:
                    state.Actions.Add(new VRCameraBehaviourAction { cameraBehaviourData = data });
                    break;
                case CAMERA_BEHAVIOUR.PARENT:
                    state.Actions.Add(new ParentTransformBehaviourAction { cameraBehaviourData = data });
                    break;
                case CAMERA_BEHAVIOUR.SMOOTH_FOLLOW:
                    state.Actions.Add(new SmoothFollowBehaviour { cameraBehaviourData = data });
                    break;
                case CAMERA_BEHAVIOUR.FREE:
                    state.Actions.Add(new FreeBehaviour { cameraBehaviourData = data });
                    break;
                case CAMERA_BEHAVIOUR.SIM_DRIVER_DETACHED:
                    state.Actions.Add(new MotorbikeDriverBehaviourAction { gameObject = new HutongGames.PlayMaker.FsmOwnerDefault(), cameraBehaviourData = data, accelerationSmoothness = 0.05f });
                    break;
                case CAMERA_BEHAVIOUR.ROTATING_SEAT:
                    state.Actions.Add(new BackhoeLoaderDriverBehaviourAction { gameObject = new HutongGames.PlayMaker.FsmOwnerDefault(), cameraBehaviourData = data, Parent = new HutongGames.PlayMaker.FsmGameObject(),
                        ResetLocalPosition = new HutongGames.PlayMaker.FsmBool(), ResetLocalRotation = new HutongGames.PlayMaker.FsmBool(), RotationLimitLeft = 60f, RotationLimitRight = 60f, timeSmooth = 30f });
                    break;
            }
        }
    }

    /// <summary>
    /// The user vehicle's mirrors: the model's mirror glass (left and right, on the mirror shader)
    /// with their adjustment highlights, and the pivots prefab with the two exterior mirrors (the
    /// high-priority set) and the interior one.
    /// </summary>
    public static void AddVehicleRearviews(GameObject model, GameObject rearviewPivots)
    {
        model.AddComponent<VehicleRearviewsDescriptor>();
        var selection = model.AddComponent<SelectionRearviewsDescriptor>();
        foreach (var (id, order, config, position) in new[] { ("RearViewLeft", 0, "Exterior", new Vector3(-1f, 1.1f, 0.8f)),
            ("RearViewRight", 1, "Exterior", new Vector3(1f, 1.1f, 0.8f)), ("RearViewCenter", 2, "Interior", new Vector3(0f, 1.4f, 0.6f)) })
        {
            var glass = MirrorMesh(model, id + "_bn", position);
            glass.sharedMaterials = new[] { new Material(Shader.Find("CustomShaders/DefaultUnlit")) };
            selection.rearviewsObjects.Add(glass);
            var highlight = MirrorMesh(model, "Selection_" + id, position);
            highlight.gameObject.SetActive(false);
            selection.selectionRearviews.Add(highlight);

            var mirror = new GameObject(id).AddComponent<RearviewDescriptor>();
            mirror.transform.SetParent(rearviewPivots.transform, false);
            mirror.transform.localPosition = position;
            mirror.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
            mirror.IdOrder = order;
            mirror.IdConfig = config;
            mirror.DescriptionKey = id;
            mirror.rearviewRenderer = glass;
        }
    }

    private static SkinnedMeshRenderer MirrorMesh(GameObject model, string name, Vector3 position)
    {
        var mesh = new GameObject(name).AddComponent<SkinnedMeshRenderer>();
        mesh.transform.SetParent(model.transform, false);
        mesh.transform.localPosition = position;
        return mesh;
    }

    /// <summary>
    /// The rear-view and frame-rate installer with its prefabs (the frame-rate service with its
    /// FPS meter, one mirror's camera, the runtime tool), and the mirrors' configuration sets:
    /// exterior mirrors render at high priority, the interior one only while the vehicle is nearly
    /// stopped.
    /// </summary>
    public static CameraInstaller AddRearviewInstaller(GameObject scene)
    {
        var configurations = ScriptableObject.CreateInstance<RearviewConfiguration>();
        configurations.SetsRearviews.Add(RearviewSet("Exterior", 30, Priority.HIGH));
        configurations.SetsRearviews.Add(RearviewSet("Interior", 50, Priority.MID_LOW));
        Resources.Register("RearviewsConfigurations", configurations);

        var installer = scene.AddComponent<CameraInstaller>();
        var frameRate = new GameObject("FrameRateService");
        var service = frameRate.AddComponent<FrameRateService>();
        service.FpsCounter = frameRate.AddComponent<FPSCounter>();
        service.FrameRateSetting = ScriptableObject.CreateInstance<FrameRateSetting>();
        installer.frameRateService = Prefab(frameRate);
        // A lift product's scene has no frame-rate service (the installer's rule), so its mirror
        // cameras render by themselves. Each carries the sky's post-processing, which the rear-view
        // service turns off under the full environment.
        installer.rearviewCamera = JALTALORMonoInstaller.Configuration.GetValue("Product_Key") == "Lift"
            ? Prefab(new GameObject("RearviewCamera"), typeof(Camera), typeof(RearviewCameras), typeof(EnviroPostProcessing))
            : Prefab(new GameObject("RearviewCamera"), typeof(Camera), typeof(RearviewCameras), typeof(RearviewToFrameRateSubscriber), typeof(EnviroPostProcessing));
        installer.rearviewRuntimeTool = Prefab(new GameObject("RearviewRuntimeTool"), typeof(RearviewRuntimeTool));
        return installer;
    }

    private static RearviewConfiguration.Sets RearviewSet(string id, int fov, Priority priority)
    {
        var set = new RearviewConfiguration.Sets();
        StartScene.Serialize(set, "_configurationId", id);
        StartScene.Serialize(set, "_cullingMask", (LayerMask)~0);
        StartScene.Serialize(set, "_FOV", fov);
        StartScene.Serialize(set, "_near", 0.1f);
        StartScene.Serialize(set, "_far", 300f);
        StartScene.Serialize(set, "_renderPriority", priority);
        StartScene.Serialize(set, "_cullDistances", new LogicCameraLayerCullDistances());
        StartScene.Serialize(set, "_lowVisibilitycullDistances", new LogicCameraLayerCullDistances());
        return set;
    }

    private static T Behaviour<T>(string id) where T : AbstractCameraBehaviourData
    {
        var behaviour = ScriptableObject.CreateInstance<T>();
        behaviour.ID = id;
        return behaviour;
    }

    private static GameObject Prefab(GameObject prefab, params System.Type[] components)
    {
        foreach (var component in components) prefab.AddComponent(component);
        EngineHost.MakeAsset(prefab);
        return prefab;
    }
}
