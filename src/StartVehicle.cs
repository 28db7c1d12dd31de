using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.SceneryService;
using TellaDor.Vehicles;
using UnityEngine;
using UnityEngine.UI;
using VehicleDynamics;
using VehicleDynamics.Input;
using VehicleFactory;
using VehiclePhysics;

/// <summary>
/// The scene's vehicle part, built in code: the vehicle database with one user vehicle of each
/// family and their piece collections, whose prefabs are registered as entities (prefab named as
/// the entity) for the object creation service to load; the data bus installer with its live
/// service prefab, and the vehicle installer. The families other than the car are built in the
/// StartVehicle.Family files.
/// </summary>
public static partial class StartVehicle
{
    public const string RootEntity = "UserVehicleRoot";
    public const string PhysicsEntity = "UserVehiclePhysics";
    public const string ModelEntity = "UserVehicleModel3D";
    public const string ExternalCameraPivotsEntity = "UserVehicleExternalCameraPivots";
    public const string RearviewPivotsEntity = "UserVehicleRearviewPivots";

    /// <summary>
    /// The vehicles of the road circuit's spawn points, and the machines, which spawn only at the
    /// first (the works area).
    /// </summary>
    private static readonly string[] RoadVehicles = { "Car", "Truck", "Bus", "Motorbike", "Scooter", "SnowPlough", "Forklift" };
    private static readonly string[] Machines = { "Excavator", "WheelLoader", "Dumper", "Bulldozer", "MotorGrader", "BackhoeLoader", "HaulTruck" };

    public static DataBusInstaller AddDataBusInstaller(GameObject scene)
    {
        var installer = scene.AddComponent<DataBusInstaller>();
        var dataBusService = new GameObject("LiveDataBusService");
        dataBusService.AddComponent<LiveDataBusService>();
        EngineHost.MakeAsset(dataBusService);
        installer.dataBusService = dataBusService;
        AddBasicDashboard();
        return installer;
    }

    /// <summary>
    /// The basic dashboard canvas: velocity, mass loaded, gear, lift and tilt read off the data
    /// bus.
    /// </summary>
    private static void AddBasicDashboard()
    {
        var dashboard = new GameObject("BasicDashboard");
        dashboard.AddComponent<Canvas>();
        dashboard.AddComponent<BasicDataBusConfigurator>();
        var reader = dashboard.AddComponent<BasicDatabusReader>();
        reader.velocity = DashboardText(dashboard, "Velocity");
        reader.massLoaded = DashboardText(dashboard, "MassLoaded");
        reader.gear = DashboardText(dashboard, "Gear");
        reader.lift = DashboardText(dashboard, "Lift");
        reader.tilt = DashboardText(dashboard, "Tilt");
    }

    private static Text DashboardText(GameObject dashboard, string name)
    {
        var text = new GameObject(name);
        text.transform.SetParent(dashboard.transform, false);
        return text.AddComponent<Text>();
    }

    /// <summary>
    /// The vehicle database service prefab: the database asset with the user vehicles, and the
    /// piece collections beside it, one for each vehicle.
    /// </summary>
    public static void AddVehicleDatabase(GameObject service)
    {
        var database = ScriptableObject.CreateInstance<VehicleDatabase.DataModel.DataModelManager>();
        var pieces = service.AddComponent<VehiclePiecesCollection>();
        RegisterPrefabs();
        database.userData.userVehicles.Add(new VehicleDatabase.DataModel.UserVehicle { id = 1, key = "Car", motorVehicle = new VehicleDatabase.DataModel.MotorVehicle { SerializedSettings = { SpeedLimit = 50 } }, vehicleSounds = Sounds(SkidAndWheelsAudio), hudData = StartHud.HudData(StartHud.Family.RoadVehicle) });
        pieces.motorVehiclePieceCollections.Add(Pieces(1, RootEntity, PhysicsEntity));
        VehicleLog.AddProbe(AidsState);
        VehicleLog.AddProbe(SpeedControlState);
        VehicleLog.AddProbe(MotionPlatformState);
        VehicleLog.AddProbe(GlassState);
        VehicleLog.AddProbe(ColourMaskState);
        AddTruck(database, pieces);
        AddBus(database, pieces);
        AddSnowPlough(database, pieces);
        AddMachinery(database, pieces);
        AddTwoWheelers(database, pieces);
        AddForklift(database, pieces);
        Resources.Register("VehicleDatabase", database);
        StartScene.Serialize(service.AddComponent<VehicleDatabaseService>(), "dataModelManager", database);
    }

    /// <summary>
    /// A driven vehicle's pieces: its own root and physics, the shared model with its camera and
    /// mirror pivots, nothing else.
    /// </summary>
    private static MotorVehiclePieceCollection Pieces(int id, string root, string physics)
    {
        return new MotorVehiclePieceCollection
        {
            id = id,
            rootPrefab = Piece("root", root),
            physicsPrefab = Piece("physics", physics),
            model3DPrefab = Piece("model3D", ModelEntity),
            cargoPrefab = None("cargo"),
            behindJointPrefab = None("behindJoint"),
            lightsPrefab = None("lights"),
            fuelTankPrefab = None("fuelTank"),
            perceptionPrefab = None("perception"),
            cameraPivotPrefab = None("cameraPivot"),
            piDrivingCameraPivotPrefab = None("piDrivingCameraPivot"),
            rearviewPivotsPrefab = Piece("rearviewPivots", RearviewPivotsEntity),
            windshieldPrefab = None("windshield"),
            gadget0Prefab = None("gadget0"),
            gadget1Prefab = None("gadget1")
        };
    }

    public static VehicleInstaller AddVehicleInstaller(GameObject scene)
    {
        RegisterSpawnPoints();
        AddRestrictedArea();
        new GameObject("VehicleLog").AddComponent<VehicleLog>();
        var installer = scene.AddComponent<VehicleInstaller>();
        installer.userVehiclePieces = new UserVehiclePieceCollection
        {
            id = 1,
            externalCameraPivotsPrefab = Piece("externalCameraPivots", ExternalCameraPivotsEntity)
        };
        return installer;
    }

    /// <summary>
    /// The user vehicle's sounds: one prefab holding its audio managers (with those that its family
    /// adds), the brake assistant's alarm (on its own, as it removes itself from a vehicle without
    /// one), no sound pieces.
    /// </summary>
    public static VehicleSounds Sounds(System.Action<GameObject> familyManagers = null)
    {
        var managers = new GameObject("VehicleAudioManagers");
        familyManagers?.Invoke(managers);
        managers.AddComponent<TellaDor.Services.Audio.Managers.PickupIgnitionAudioManager>();
        managers.AddComponent<TellaDor.Services.Audio.Managers.ErrorPanelAudioManager>();
        managers.AddComponent<TellaDor.Services.Audio.Managers.ParkingSensorAudioManager>();
        managers.AddComponent<TellaDor.Services.Audio.Managers.ExpansionJointAudioManager>();
        managers.AddComponent<VehiclePerceptionAudioManager>();
        EngineHost.MakeAsset(managers);
        var brakeAssistant = new GameObject("BrakeAssistantAudioManager");
        var alarm = brakeAssistant.AddComponent<TellaDor.Services.Audio.Managers.BrakeAssistantAudioManager>();
        alarm.audioSourceOrange = brakeAssistant.AddComponent<AudioSource>();
        alarm.audioSourceRed = brakeAssistant.AddComponent<AudioSource>();
        EngineHost.MakeAsset(brakeAssistant);
        var sounds = ScriptableObject.CreateInstance<VehicleSounds>();
        StartScene.Serialize(sounds, "_audioManagers", new[] { managers, brakeAssistant });
        StartScene.Serialize(sounds, "_audioPieces", new GameObject[0]);
        return sounds;
    }

    /// <summary>
    /// The road and skid sounds of the wheels' ground, for the grounds the scene has.
    /// </summary>
    private static void SkidAndWheelsAudio(GameObject managers)
    {
        var audio = managers.AddComponent<TellaDor.Services.Audio.Managers.SkidAndWheelsAudioManager>();
        audio._asphaltMaterial = StartGrounds.Material(StartGrounds.Asphalt);
        audio._gravelMaterial = StartGrounds.Material(StartGrounds.Gravel);
    }

    private static void RegisterPrefabs()
    {
        var root = Prefab(RootEntity);
        root.AddComponent<BaseUserVehicle>();
        var input = RoadInput(root);
        input.aidsInput = new AidsInput { enabled = true };
        input.speedControl = new SpeedControlInput { enabled = true };
        AddBreakdownInput(root);

        var physics = Prefab(PhysicsEntity);
        var controller = RoadPhysics(physics, 2);
        StartPerception.AddPerception(physics);
        AddWindshield(physics);
        controller.engine.maxRpm = controller.maxRpm;
        controller.engine.peakTorque = 250f;
        physics.GetComponent<VehicleDynamics.Breakdown.BreakdownController>().breakdowns.AddRange(new[] { VehicleDynamics.Breakdown.Id.Puncture, VehicleDynamics.Breakdown.Id.EngineFailure });
        physics.AddComponent<Aids>();
        physics.AddComponent<SpeedControlDevice>();
        AddRamp(physics);
        AddSensors(physics);
        physics.AddComponent<VPDboxOutput>().vehicleName = "Car";

        var model = Prefab(ModelEntity);
        model.AddComponent<VehicleLightsSync>();
        model.AddComponent<TellaDor.Services.VR.VehicleHandlesVehicleBehaviour>();
        var steeringWheel = Part(model, "SteeringWheel", Vector3.zero);
        var wheelHandle = steeringWheel.AddComponent<TellaDor.Services.VR.VehicleMovableWheelContinousDescriptor>();
        wheelHandle.Signal = new SteeringWheelInput().inputActionId;
        wheelHandle.TransformToMove = steeringWheel.transform;
        AddWipers(model);
        AddGlass(model);
        var externalCameraPivots = Prefab(ExternalCameraPivotsEntity);
        StartCameras.AddVehiclePivots(model, externalCameraPivots);
        var rearviewPivots = Prefab(RearviewPivotsEntity);
        StartCameras.AddVehicleRearviews(model, rearviewPivots);
    }

    /// <summary>
    /// The road vehicle's driver input: steering wheel, throttle, brakes, key and the automatic
    /// selector.
    /// </summary>
    private static MotorVehicleInput RoadInput(GameObject root)
    {
        var input = root.AddComponent<MotorVehicleInput>();
        input.steeringWheel = new SteeringWheelInput { enabled = true };
        input.ThrottleInput = new ThrotleInput { enabled = true };
        input.brakes = new BrakesInput { enabled = true };
        input.ignition = new VehicleKeyInput { enabled = true };
        input.gearInput = AutomaticSelector();
        return input;
    }

    /// <summary>
    /// A vehicle's body standing on the ground: its rigidbody, a solid box of the given size and
    /// the trigger of the same box on P_UserVehicle that the areas sense.
    /// </summary>
    private static void AddBody(GameObject physics, Vector3 size)
    {
        physics.AddComponent<Rigidbody>();
        var bodyCollider = physics.AddComponent<BoxCollider>();
        bodyCollider.center = new Vector3(0f, size.y / 2f, 0f);
        bodyCollider.size = size;
        var areaSensor = Part(physics, "AreaSensor", Vector3.zero);
        areaSensor.layer = LayerMask.NameToLayer("P_UserVehicle");
        var areaCollider = areaSensor.AddComponent<BoxCollider>();
        areaCollider.isTrigger = true;
        areaCollider.center = bodyCollider.center;
        areaCollider.size = bodyCollider.size;
    }

    /// <summary>
    /// A road vehicle's physics piece: its body (rigidbody, solid collider and the trigger the
    /// areas sense), the physics controller with an automatic gearbox and a wheel collider each
    /// side of each axle, the vehicle with its gearbox controller, brakes, engine, pedals,
    /// breakdowns, automatic ignition and a 60 L tank, and the integration of its physics.
    /// </summary>
    private static VPVehicleController RoadPhysics(GameObject physics, int axles) => RoadPhysics<VPVehicleController>(physics, axles, true);

    /// <summary>
    /// The same with a physics controller of its own, and with a manual gearbox and no ignition
    /// when not automatic (the vehicle adds them).
    /// </summary>
    private static T RoadPhysics<T>(GameObject physics, int axles, bool automatic) where T : VPVehicleController
    {
        AddBody(physics, new Vector3(1.8f, 1.5f, 4.5f));
        var controller = physics.AddComponent<T>();
        controller.axles = Enumerable.Range(0, axles).Select(axle => new VPVehicleController.Axle { brakeCircuit = axle == 0 ? Brakes.BrakeCircuit.Front : Brakes.BrakeCircuit.Rear }).ToArray();
        controller.gearbox.type = automatic ? Gearbox.Type.Automatic : Gearbox.Type.Manual;
        var vehicle = physics.AddComponent<Vehicle>();
        if (automatic) vehicle.interiorObjects.Add(new GearboxController());
        physics.AddComponent<VehicleBrakes>();
        physics.AddComponent<VehicleEngine>();
        physics.AddComponent<VehicleInput>();
        physics.AddComponent<VehicleDynamics.Breakdown.BreakdownController>();
        if (automatic) physics.AddComponent<AutomaticIgnitionComponent>();
        // The skid sound's settings: slip (m/s) from 0 to 10 makes a wheel's share of it.
        physics.AddComponent<VPAudio>().wheels = new VPAudio.Wheels { skidMinSlip = 0f, skidMaxSlip = 10f, skidIntensity = 1f, skidRatioChangeRate = 5f };
        AddFuelTank(physics);
        for (int axle = 0; axle < axles; axle++)
            foreach (var side in new[] { "L", "R" })
                Part(physics, "wheel_" + axle + "_" + side, Vector3.zero).AddComponent<VPWheelCollider>();
        AddIntegration(physics, controller, new List<Transform>());
        return controller;
    }

    /// <summary>
    /// The integration of a vehicle's physics: applied at start, on the user vehicle's layer, with
    /// the transforms it moves besides the wheels.
    /// </summary>
    private static void AddIntegration(GameObject physics, VehicleBase controller, List<Transform> miscellaneousTransforms)
    {
        var integration = physics.AddComponent<VPPIntegration>();
        integration.vehicle = controller;
        integration.cameraTarget = physics.GetComponent<Rigidbody>();
        integration.whenToApply = VPPIntegration.WhenToApply.Start;
        integration.gameObjectsToDestroy = new List<GameObject>();
        integration.componentsToDisable = new List<MonoBehaviour>();
        integration.miscellaneousTransforms = miscellaneousTransforms;
        integration.axlesIntegrationList = new List<VPPIntegration.AxlePhysicIntegration>();
        integration.layerChanger = new ColliderLayerChangerManager
        {
            defaultLayer = "P_UserVehicle",
            otherLayers = new ColliderLayerChangerManager.ColliderLayerChanger[0]
        };
    }

    /// <summary>
    /// The model's windscreen wipers: one arm with its dummy, swept by the wipers' animator.
    /// </summary>
    private static void AddWipers(GameObject model)
    {
        var wipers = Part(model, "Wipers", new Vector3(0f, 1.2f, 1f)).AddComponent<WiperDescriptor>();
        var dummy = new GameObject("WiperDummy");
        EngineHost.MakeAsset(dummy);
        wipers.wipers.Add(new WiperDescriptor.Wiper { wiper = Part(wipers.gameObject, "WiperArm", Vector3.zero), wiperDummy = dummy });
        wipers.WiperAnimator = wipers.gameObject.AddComponent<Animator>();
    }

    /// <summary>
    /// The model's body mesh, its paint a colour mask (red) that its material descriptor's creator
    /// turns on, and its rainy windshield glass, which the mesh descriptor names.
    /// </summary>
    private static void AddGlass(GameObject model)
    {
        var body = Part(model, "Body", Vector3.zero).AddComponent<SkinnedMeshRenderer>();
        body.sharedMaterials = new[] { new Material(Shader.Find("Standard")), new Material(Shader.Find("CustomShaders/Vehicles/Windshield")) };
        body.sharedMaterials[0].SetColor(Assets.Shaders.ShaderConst.ColorMask0, Color.red);
        body.gameObject.AddComponent<MaterialDescriptor>();
        model.AddComponent<VehicleMeshDescriptor>().mainSkinnedMesh = body;
    }

    /// <summary>
    /// The cab's windshield, which shows the weather on the model's glass.
    /// </summary>
    private static void AddWindshield(GameObject physics)
    {
        physics.AddComponent<VehicleDynamics.ComponentBasedModel.WindshieldComponent>()._windshieldConfig = new VehicleDynamics.ComponentBasedModel.WindshieldConfig();
    }

    /// <summary>
    /// Whether the body's paint shows its colour mask, which the model's material creator turns on.
    /// </summary>
    private static string ColourMaskState(IUserVehicle vehicle)
    {
        var creator = vehicle.GetComponentInVehicle<TellaDor.Graphics.MaterialCreator>();
        if (creator == null) return null;
        return "body colour mask " + OnOff(creator.GetComponent<Renderer>().sharedMaterials[0].IsKeywordEnabled(Assets.Shaders.ShaderConst.ColorMaskPragma));
    }

    /// <summary>
    /// The rain and fog that the windshield put on the glass; none once the model is gone (the
    /// replay deletes the live model).
    /// </summary>
    private static string GlassState(IUserVehicle vehicle)
    {
        var mesh = vehicle.GetComponentInVehicle<VehicleMeshDescriptor>();
        if (mesh == null || vehicle.Dynamics.GetInteriorComponent<VehicleDynamics.ComponentBasedModel.WindshieldComponent>() == null) return null;
        var glass = mesh.mainSkinnedMesh.sharedMaterials[1];
        return string.Format("glass rain {0:0.00} fog {1:0}", glass.GetFloat("_RainDropIntensity"), glass.GetFloat("_Vaho"));
    }

    /// <summary>
    /// What the car's D-Box output last sent the motion platform.
    /// </summary>
    private static string MotionPlatformState(IUserVehicle vehicle)
    {
        var output = vehicle.Dynamics.VehicleBase?.GetComponent<VPDboxOutput>();
        if (output == null || !output.enabled) return null;
        var sent = DBoxWrapper.Telemetry;
        return string.Format("motion platform {0} rpm {1} gear {2} torque {3:0} Nm power {4} W", DBoxWrapper.Config.VehicleTypeName, sent.EngineRpm, sent.TransmissionGear, sent.EngineTorque, sent.EnginePower);
    }

    private static string AidsState(IUserVehicle vehicle)
    {
        var aids = vehicle.Dynamics.GetInteriorComponent<Aids>();
        return aids == null ? null : string.Format("ABS {0} ASR {1} ESP {2} differential lock {3}", OnOff(aids.IsAbsActive), OnOff(aids.IsAsrActive), OnOff(aids.IsEspActive), OnOff(aids.IsDifferentialLockActive));
    }

    private static string SpeedControlState(IUserVehicle vehicle)
    {
        var device = vehicle.Dynamics.GetInteriorComponent<SpeedControlDevice>();
        return device == null ? null : string.Format("speed control {0} {1} {2:0} km/h", device.CurrentMode, device.CurrentStatus, device.TargetSpeedInKmH);
    }

    private static string OnOff(bool on) => on ? "on" : "off";

    /// <summary>
    /// The automatic selector: a button for each of P, R, N and D (442, 441, 54, 440) and the
    /// shift buttons (94 up, 95 down) moving through P, R, N, D and M.
    /// </summary>
    private static GearInput AutomaticSelector()
    {
        return new GearInput
        {
            enabled = true,
            gearStick = new List<BaseInputModule.SeveralInputToValue>(),
            gearShift = new BaseInputModule.InputToValue[0],
            preselectorShiftUnit = new List<BaseInputModule.InputToValue>(),
            automaticStick = new List<BaseInputModule.InputToValue>
            {
                new BaseInputModule.InputToValue("P", (int)GearboxAutomaticGear.P, 442),
                new BaseInputModule.InputToValue("R", (int)GearboxAutomaticGear.R, 441),
                new BaseInputModule.InputToValue("N", (int)GearboxAutomaticGear.N, 54),
                new BaseInputModule.InputToValue("D", (int)GearboxAutomaticGear.D, 440)
            },
            automaticShiftUnit = new List<BaseInputModule.InputToValue>
            {
                new BaseInputModule.InputToValue("Up", 1, 94),
                new BaseInputModule.InputToValue("Down", -1, 95)
            },
            secuencialGearShiftAutomaticMode = new List<BaseInputModule.InputToValue>()
        };
    }

    /// <summary>
    /// A 60 L diesel tank, full; reserve below 10 %.
    /// </summary>
    private static void AddFuelTank(GameObject physics)
    {
        var fuel = ScriptableObject.CreateInstance<Fuel>();
        StartScene.Serialize(fuel, "density", 0.832f);
        StartScene.Serialize(fuel, "airFuelRatio", 14.5f);
        StartScene.Serialize(fuel, "co2", 2.64f);
        var tank = physics.AddComponent<GenericFuelTank>();
        StartScene.Serialize(tank, "_fuel", fuel);
        StartScene.Serialize(tank, "_minSpeed", 1f);
        StartScene.Serialize(tank, "_capacity", 60f);
        StartScene.Serialize(tank, "_quantity", 60f);
        StartScene.Serialize(tank, "_fineRate", 0.5f);
        StartScene.Serialize(tank, "_reserveRate", 0.1f);
    }

    /// <summary>
    /// The rear loading ramp: it slides out along its forward axis as it extends.
    /// </summary>
    private static void AddRamp(GameObject physics)
    {
        var rampPart = new GameObject("Ramp");
        rampPart.transform.SetParent(physics.transform, false);
        rampPart.transform.localPosition = new Vector3(0f, 0.5f, -2.5f);
        rampPart.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        rampPart.AddComponent<RampCollider>();
        var ramp = physics.AddComponent<RampControl>();
        ramp.inputControl = new InputControl();
        ramp.position = new CurveControl();
        ramp.rotation = new CurveControl { curve = AnimationCurve.Linear(0f, 0f, 1f, 0f) };
    }

    /// <summary>
    /// The sensor controller with each of its sensors, as the serializer would create them, and
    /// the inclinometer.
    /// </summary>
    private static void AddSensors(GameObject physics)
    {
        var sensors = physics.AddComponent<VehicleDynamics.Sensor.SensorController>();
        FillSensors(sensors);
        physics.AddComponent<InclinometerController>();
    }

    private static void FillSensors(object owner)
    {
        foreach (var field in owner.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!typeof(VehicleDynamics.Sensor.ISensor).IsAssignableFrom(field.FieldType)) continue;
            var sensor = System.Activator.CreateInstance(field.FieldType);
            FillSensors(sensor);
            field.SetValue(owner, sensor);
        }
    }

    /// <summary>
    /// The circuit's spawn points (zones 1 to 8, as the instructor's SPAWNAT keys and the
    /// exercise's SPAWN_POINT name them, each with one point open to instructor and student:
    /// zone 1 for every vehicle the exercise may name, the others for the road vehicles) for
    /// right- and left-hand traffic, and the circulation direction of each country.
    /// </summary>
    private static void RegisterSpawnPoints()
    {
        var spawnPoints = new GameObject("SpawnPoints");
        AddSpawnZone(spawnPoints, 1, new Vector3(0f, 0f, 0f), Quaternion.identity, RoadVehicles.Concat(Machines).ToArray());
        AddSpawnZone(spawnPoints, 2, new Vector3(200f, 0f, 50f), Quaternion.Euler(0f, 90f, 0f), RoadVehicles);
        for (int index = 3; index <= 8; index++)
            AddSpawnZone(spawnPoints, index, new Vector3(-200f * (index - 2), 0f, -100f), Quaternion.Euler(0f, 270f, 0f), RoadVehicles);
        EngineHost.MakeAsset(spawnPoints);

        var spawnPointSetting = ScriptableObject.CreateInstance<SpawnPointSetting>();
        var package = new SpawnPointSetting.SpawnPointPackageSetting
        {
            CirculationDirectionType = EnvironmentParams.TCirculationDirection.RIGHT,
            SpawnPointPrefab = spawnPoints
        };
        var packages = (List<SpawnPointSetting.SpawnPointPackageSetting>)typeof(SpawnPointSetting)
            .GetField("_spawnPointSettings", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(spawnPointSetting);
        packages.Add(package);
        packages.Add(new SpawnPointSetting.SpawnPointPackageSetting { CirculationDirectionType = EnvironmentParams.TCirculationDirection.LEFT, SpawnPointPrefab = spawnPoints });
        Resources.Register("Settings/SpawnPoint", spawnPointSetting);

        var circulation = ScriptableObject.CreateInstance<CirculationDirectionSetting>();
        circulation.CirculationDirectionType = EnvironmentParams.TCirculationDirection.RIGHT;
        var leftHand = ScriptableObject.CreateInstance<CirculationDirectionSetting>();
        leftHand.CirculationDirectionType = EnvironmentParams.TCirculationDirection.LEFT;
        var localizationData = ScriptableObject.CreateInstance<LocalizationDataSetting>();
        // Each country's driving side (New Zealand drives on the left); the circuit's spawn points serve both.
        foreach (LocalizationParams.TLocalization country in System.Enum.GetValues(typeof(LocalizationParams.TLocalization)))
            localizationData.GetDataModifier(country).SpawnPointSetting = country == LocalizationParams.TLocalization.NZ ? leftHand : circulation;
        Resources.Register("Settings/LocalizationData", localizationData);
    }

    /// <summary>
    /// A restricted area of the circuit: entering it sends the user's vehicle back to the nearest
    /// spawn point.
    /// </summary>
    private static void AddRestrictedArea()
    {
        var area = new GameObject("RestrictedArea");
        area.transform.position = new Vector3(0f, 0f, 500f);
        var collider = area.AddComponent<BoxCollider>();
        collider.isTrigger = true;
        collider.size = new Vector3(50f, 10f, 50f);
        area.AddComponent<MultiTag>().AddTag(Tags.RestrictedArea);
        area.AddComponent<RigidBodyObservable>();
    }

    private static void AddSpawnZone(GameObject spawnPoints, int index, Vector3 position, Quaternion rotation, string[] vehicles)
    {
        var zone = new GameObject("SpawnZone" + index);
        zone.transform.SetParent(spawnPoints.transform, false);
        zone.AddComponent<SpawnZoneDescriptor>().spawnPointIndex = index;
        var point = new GameObject("SpawnPoint" + index);
        point.transform.SetParent(zone.transform, false);
        point.transform.position = position;
        point.transform.rotation = rotation;
        var descriptor = point.AddComponent<SpawnPointDescriptor>();
        descriptor.instructorCanSpawn = true;
        descriptor.studentCanSpawn = true;
        foreach (var vehicle in vehicles) descriptor.vehicles.Add(new SpawnPointDescriptor.SpawnVehicle { name = vehicle, canSpawn = true });
    }

    /// <summary>
    /// A prefab registered as the entity: an asset from the start, so that its parts wake only in
    /// its instances.
    /// </summary>
    private static GameObject Prefab(string entityName)
    {
        var prefab = new GameObject(entityName);
        Register(entityName, prefab);
        return prefab;
    }

    /// <summary>
    /// A child part of a prefab at its local position.
    /// </summary>
    private static GameObject Part(GameObject parent, string name, Vector3 position)
    {
        var part = new GameObject(name);
        part.transform.SetParent(parent.transform, false);
        part.transform.localPosition = position;
        return part;
    }

    /// <summary>
    /// Entities are loaded from their bundle prefab path and known by the prefab's name.
    /// </summary>
    private static void Register(string entityName, GameObject prefab)
    {
        Resources.Register(entityName.ToBundlePrefabString(), prefab);
    }

    private static VehiclePiece Piece(string name, string entityName)
    {
        return new VehiclePiece { name = name, entityName = entityName };
    }

    private static VehiclePiece None(string name)
    {
        return new VehiclePiece { name = name, instantiateFrom = VehiclePiece.InstantiateFrom.None };
    }
}
