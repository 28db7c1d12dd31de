using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.Audio.Managers;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Input;
using VehicleFactory;
using VehiclePhysics;
using VehiclePhysics.Specialized;

/// <summary>
/// The machines that the vehicle makes from their physics controllers and hydraulic controls
/// (Vehicle.Machinery): the tracked excavator, the wheel loader, the articulated dumper, the
/// bulldozer with blade and ripper, the motor grader, the backhoe loader and the diesel-electric
/// haul truck. Each has the key with the seat belt that must be fastened to start (the ignition
/// that blockers hold) and the machinery input's modules of its tools; the wheeled ones also the
/// road driver input for steering, pedals and selector. A machine has no parking sensor. The
/// wheel loader's bucket cuts the deformable terrain of a mining scene.
/// </summary>
public static partial class StartVehicle
{
    public const int ExcavatorId = 6, WheelLoaderId = 7, DumperId = 8, BulldozerId = 9, MotorGraderId = 10, BackhoeLoaderId = 11, HaulTruckId = 12;

    private static void AddMachinery(VehicleDatabase.DataModel.DataModelManager database, VehiclePiecesCollection pieces)
    {
        AddMachine(database, pieces, ExcavatorId, "Excavator", Excavator, typeof(ExcavatorShovelAudioManager), typeof(ExcavatorRollingAudioManager));
        AddMachine(database, pieces, WheelLoaderId, "WheelLoader", WheelLoader, typeof(MachineryBladeAudioManager));
        AddMachine(database, pieces, DumperId, "Dumper", Dumper, typeof(DumperBucketAudioManager));
        AddMachine(database, pieces, BulldozerId, "Bulldozer", Bulldozer, typeof(MachineryBladeAudioManager), typeof(RipperAudioManager));
        AddMachine(database, pieces, MotorGraderId, "MotorGrader", MotorGrader, typeof(RipperAudioManager));
        AddMachine(database, pieces, BackhoeLoaderId, "BackhoeLoader", BackhoeLoader, typeof(ExcavatorShovelAudioManager));
        pieces.motorVehiclePieceCollections[pieces.motorVehiclePieceCollections.Count - 1].model3DPrefab = Piece("model3D", "BackhoeLoaderModel");
        AddMachine(database, pieces, HaulTruckId, "HaulTruck", HaulTruck, typeof(DumperBucketAudioManager));
        VehicleLog.AddProbe(MachineState);
    }

    private static void AddMachine(VehicleDatabase.DataModel.DataModelManager database, VehiclePiecesCollection pieces, int id, string key, System.Action<GameObject, GameObject> build, params System.Type[] sounds)
    {
        var root = Prefab(key + "Root");
        root.AddComponent<BaseUserVehicle>();
        var physics = Prefab(key + "Physics");
        var perception = StartPerception.AddPerception(physics);
        perception.parkingSensor.enabled = false;
        build(root, physics);
        // The lane departure sensor reads a wheeled controller's front axle: tracked machines have none.
        perception.laneDepartureWarningSensor.enabled = physics.GetComponent<VPVehicleController>() != null;
        database.userData.userVehicles.Add(new VehicleDatabase.DataModel.UserVehicle { id = id, key = key, motorVehicle = new VehicleDatabase.DataModel.MotorVehicle { SerializedSettings = { SpeedLimit = 20 } }, vehicleSounds = MachinerySounds(sounds), hudData = StartHud.HudData(StartHud.Family.Machinery) });
        pieces.motorVehiclePieceCollections.Add(Pieces(id, key + "Root", key + "Physics"));
    }

    /// <summary>
    /// A machine's sounds: its engine and the audio managers of its tools.
    /// </summary>
    private static VehicleSounds MachinerySounds(System.Type[] tools)
    {
        var managers = new GameObject("MachineryAudioManagers");
        EngineHost.MakeAsset(managers);
        managers.AddComponent<MachineryEngineAudioManager>();
        foreach (var tool in tools) managers.AddComponent(tool);
        var sounds = ScriptableObject.CreateInstance<VehicleSounds>();
        StartScene.Serialize(sounds, "_audioManagers", new[] { managers });
        StartScene.Serialize(sounds, "_audioPieces", new GameObject[0]);
        return sounds;
    }

    /// <summary>
    /// The machinery input with the key and seat belt (32) and the given tool modules.
    /// </summary>
    private static MachineryInput MachineryInput(GameObject root)
    {
        var input = root.AddComponent<MachineryInput>();
        input.beltBlocksIgnitionInput = new BeltBlocksIgnitionInput { enabled = true };
        return input;
    }

    /// <summary>
    /// A machine's physics piece: body standing on the ground and area trigger of its box, the
    /// physics controller, the vehicle with the ignition that blockers hold, engine, brakes,
    /// pedals, breakdowns, tank and the integration of its physics, whose miscellaneous
    /// transforms give the arm's directions.
    /// </summary>
    private static T MachinePhysics<T>(GameObject physics, params Transform[] directions) where T : VehicleBase
    {
        AddBody(physics, new Vector3(3f, 3f, 6f));
        var controller = physics.AddComponent<T>();
        physics.AddComponent<Vehicle>().interiorObjects.Add(new MultiBlockableIgnitionController());
        physics.AddComponent<VehicleEngine>().maxRpm = 2000f;
        physics.AddComponent<VehicleBrakes>();
        physics.AddComponent<VehicleInput>();
        physics.AddComponent<VehicleDynamics.Breakdown.BreakdownController>().breakdowns.Add(VehicleDynamics.Breakdown.Id.EngineFailure);
        AddFuelTank(physics);
        AddIntegration(physics, controller, directions.ToList());
        return controller;
    }

    private static VPWheelCollider[] Wheels(GameObject physics, string name, int count) =>
        Enumerable.Range(0, count).Select(i => Part(physics, name + i, Vector3.zero).AddComponent<VPWheelCollider>()).ToArray();

    /// <summary>
    /// A wheeled machine's physics controller with its wheels, driven as a road vehicle.
    /// </summary>
    private static VPVehicleController WheeledMachine(GameObject root, GameObject physics, params Transform[] directions)
    {
        var input = RoadInput(root);
        input.ignition.enabled = false;
        var controller = MachinePhysics<VPVehicleController>(physics, directions);
        controller.maxSpeed = 10f;
        controller.acceleration = 1f;
        controller.idleRpm = 800f;
        controller.maxRpm = 2000f;
        controller.gearbox.type = Gearbox.Type.Automatic;
        controller.gearbox.forwardGearRatios = new[] { 4f, 2f, 1f };
        physics.GetComponent<Vehicle>().interiorObjects.Add(new GearboxController());
        Wheels(physics, "Wheel", 4);
        return controller;
    }

    /// <summary>
    /// The arm of an excavator: its boom joint and the directions of swing, boom, arm and bucket.
    /// </summary>
    private static Transform[] ExcavatorArm(GameObject physics, float z)
    {
        physics.AddComponent<ExcavatorLoaderControl>().boomJoint = Part(physics, "Boom", new Vector3(0f, 1f, z)).transform;
        return new[] { Part(physics, "SwingDirection", new Vector3(0f, 1f, z)).transform, Part(physics, "BoomDirection", new Vector3(0f, 1.5f, z * 2f)).transform,
            Part(physics, "ArmDirection", new Vector3(0f, 2f, z * 4f)).transform, Part(physics, "BucketDirection", new Vector3(0f, 1f, z * 6f)).transform };
    }

    private static void Excavator(GameObject root, GameObject physics)
    {
        var input = MachineryInput(root);
        input.tracksInput = new TracksInput { enabled = true };
        input.excavatorBackhoeInput = new ExcavatorBackhoeInput { enabled = true };
        input.hydraulicRpmModeInput = new HydraulicRpmModeInput { enabled = true };
        input.heavyLoadModeInput = new HeavyLoadModeInput { enabled = true };
        var directions = ExcavatorArm(physics, 1f);
        var excavator = MachinePhysics<VPHydraulicTrackedVehicleController>(physics, directions);
        var tracks = Wheels(physics, "Track", 9);
        (excavator.leftTrack0, excavator.leftTrack1, excavator.leftTrack2, excavator.leftTrack3) = (tracks[0], tracks[1], tracks[2], tracks[3]);
        (excavator.rightTrack0, excavator.rightTrack1, excavator.rightTrack2, excavator.rightTrack3) = (tracks[4], tracks[5], tracks[6], tracks[7]);
        excavator.dummyWheel = tracks[8];
        var settings = ScriptableObject.CreateInstance<ExcavatorBackhoeSettings>();
        settings.hasPowerModes = true;
        StartScene.Serialize(physics.GetComponent<Vehicle>(), "excavatorSettings", settings);
    }

    private static void WheelLoader(GameObject root, GameObject physics)
    {
        MachineryInput(root).wheelLoaderInput = new WheelLoaderInput { enabled = true };
        var loader = physics.AddComponent<WheelLoaderControl>();
        loader.boomJoint = Part(physics, "Boom", new Vector3(0f, 1f, 2f)).transform;
        loader.bucketJoint = Part(loader.boomJoint.gameObject, "Bucket", new Vector3(0f, 0f, 2f)).transform;
        // The bucket cuts the deformable terrain it reaches into.
        loader.bucketJoint.gameObject.AddComponent<BoxCollider>().size = new Vector3(2.4f, 0.6f, 0.8f);
        loader.bucketJoint.gameObject.AddComponent<TellaDor.Services.DeformableTerrains.TerrainModifier>();
        WheeledMachine(root, physics);
    }

    private static void Dumper(GameObject root, GameObject physics)
    {
        MachineryInput(root).dumperInput = new DumperInput { enabled = true };
        physics.AddComponent<DumperControl>().dumpBodyJoint = Part(physics, "DumpBody", new Vector3(0f, 1.5f, -2f)).transform;
        WheeledMachine(root, physics);
    }

    private static void Bulldozer(GameObject root, GameObject physics)
    {
        var input = MachineryInput(root);
        input.machineryBrakes = new MachineryBrakesInput { enabled = true };
        input.machineryBladeInput = new MachineryBladeInput { enabled = true };
        input.ripperInput = new RipperInput { enabled = true };
        var blade = physics.AddComponent<WheelLoaderControl>();
        blade.boomJoint = Part(physics, "Blade", new Vector3(0f, 0.5f, 3f)).transform;
        var ripperPart = Part(physics, "RipperControl", Vector3.zero).AddComponent<WheelLoaderControl>();
        ripperPart.boomJoint = Part(physics, "Ripper", new Vector3(0f, 0.5f, -3f)).transform;
        var dozer = MachinePhysics<VPBulldozerController>(physics);
        physics.GetComponent<Vehicle>().interiorObjects.Add(new GearboxController());
        var tracks = Wheels(physics, "Track", 8);
        var slots = new[] { "leftTrack0", "leftTrack1", "leftTrack2", "leftTrack3", "rightTrack0", "rightTrack1", "rightTrack2", "rightTrack3" };
        for (int i = 0; i < slots.Length; i++) StartScene.Serialize(dozer, slots[i], tracks[i]);
        StartScene.Serialize(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[] { new BulldozerInput { enabled = true } });
    }

    private static void MotorGrader(GameObject root, GameObject physics)
    {
        MachineryInput(root);
        StartScene.Serialize(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[] { new MotograderMainControlsInput { enabled = true } });
        physics.AddComponent<MotorGraderControl>();
        Part(physics, "RipperControl", Vector3.zero).AddComponent<WheelLoaderControl>().boomJoint = Part(physics, "Ripper", new Vector3(0f, 0.5f, -4f)).transform;
        WheeledMachine(root, physics).axles = new[] { new VPVehicleController.Axle { brakeCircuit = Brakes.BrakeCircuit.Front }, new VPVehicleController.Axle { brakeCircuit = Brakes.BrakeCircuit.Rear }, new VPVehicleController.Axle { brakeCircuit = Brakes.BrakeCircuit.Rear } };
    }

    /// <summary>
    /// The backhoe loader: the loader arm in front and the excavator arm behind, each with its
    /// cargo anchor; the seat faces one or the other, the stabilizers hold it for digging.
    /// </summary>
    private static void BackhoeLoader(GameObject root, GameObject physics)
    {
        var input = MachineryInput(root);
        input.wheelLoaderInput = new WheelLoaderInput { enabled = true };
        input.excavatorBackhoeInput = new ExcavatorBackhoeInput { enabled = true };
        input.backhoeLoaderInput = new BackhoeLoaderInput { enabled = true };
        input.stabilizersInput = new StabilizersInput { enabled = true };
        physics.AddComponent<WheelLoaderControl>().boomJoint = Part(physics, "LoaderBoom", new Vector3(0f, 1f, 2f)).transform;
        var directions = ExcavatorArm(physics, -1f);
        var front = Part(physics, "FrontBucket", new Vector3(0f, 1f, 3f)).AddComponent<CargoAnchorSwitcher>();
        var back = Part(physics, "RearBucket", new Vector3(0f, 1f, -6f)).AddComponent<CargoAnchorSwitcher>();
        front.settings.anchor = front.transform;
        back.settings.anchor = back.transform;
        Part(physics, "Cargo", Vector3.zero).AddComponent<CargoManager>();
        physics.AddComponent<MotionPlatformConnection>();
        physics.AddComponent<StabilizersControl>();
        WheeledMachine(root, physics, directions);
        StartScene.Serialize(physics.GetComponent<Vehicle>(), "excavatorSettings", ScriptableObject.CreateInstance<ExcavatorBackhoeSettings>());

        var model = Prefab("BackhoeLoaderModel");
        var externalPivots = new GameObject("BackhoeLoaderExternalCameraPivots");
        EngineHost.MakeAsset(externalPivots);
        var seat = model.AddComponent<BackhoeLoaderDescriptor>();
        seat.RotatingSeat = Part(model, "RotatingSeat", new Vector3(0f, 1.5f, 0f)).transform;
        seat.ExcavatorBucketAxis = Part(model, "ExcavatorBucketAxis", new Vector3(0f, 1f, -6f)).transform;
        StartCameras.AddVehiclePivots(model, externalPivots);
        StartCameras.AddDriverBehaviour(model, CAMERA_BEHAVIOUR.ROTATING_SEAT);
    }

    /// <summary>
    /// The diesel-electric rigid-frame haul truck: six wheels, its dump body, its brakes (service,
    /// retarder, parking), speed modes and speed limiter, which the vehicle makes for its
    /// controller.
    /// </summary>
    private static void HaulTruck(GameObject root, GameObject physics)
    {
        var input = MachineryInput(root);
        input.rigidFrameHaulerInput = new RigidFrameHaulerInput { enabled = true };
        input.rigidFrameHaulerBrakes = new RigidFrameHaulerBrakesInput { enabled = true };
        input.autoSpeedMode = new AutoSpeedModeInput { enabled = true };
        input.safetySpeedLimiterInput = new SafetySpeedLimiterInput { enabled = true };
        var drive = RoadInput(root);
        drive.ignition.enabled = false;
        drive.brakes.enabled = false;
        physics.AddComponent<DumperControl>().dumpBodyJoint = Part(physics, "DumpBody", new Vector3(0f, 3f, -4f)).transform;
        var truck = MachinePhysics<VPDieselElectricController>(physics);
        physics.GetComponent<Vehicle>().interiorObjects.Clear();
        var wheels = Wheels(physics, "Wheel", 7);
        (truck.wheelFL, truck.wheelFR, truck.wheelRL0, truck.wheelRR0, truck.wheelRL1, truck.wheelRR1, truck.dummyWheel) = (wheels[0], wheels[1], wheels[2], wheels[3], wheels[4], wheels[5], wheels[6]);
    }

    /// <summary>
    /// The hydraulic joints and the tracks of a machine, as far as it has them.
    /// </summary>
    private static string MachineState(IUserVehicle vehicle)
    {
        var parts = new List<string>();
        var body = vehicle.Dynamics.VehicleBase;
        if (body == null) return null;
        var arm = body.GetComponent<ExcavatorLoaderControl>();
        if (arm != null) parts.Add(string.Format("arm swing {0:0.00} boom {1:0.00} stick {2:0.00} bucket {3:0.00}", arm.swingPosition, arm.boomPosition, arm.armPosition, arm.frontBucketPosition));
        foreach (var loader in body.GetComponentsInChildren<WheelLoaderControl>()) parts.Add(string.Format("{0} {1:0.00} bucket {2:0.00}", loader.boomJoint.name, loader.boomPosition, loader.bucketPosition));
        var dump = body.GetComponent<DumperControl>();
        if (dump != null) parts.Add(string.Format("dump body {0:0.00}", dump.position));
        var stabilizers = body.GetComponent<StabilizersControl>();
        if (stabilizers != null) parts.Add(string.Format("stabilizers {0:0.00}/{1:0.00}", stabilizers.leftPosition, stabilizers.rightPosition));
        var grader = body.GetComponent<MotorGraderControl>();
        if (grader != null) parts.Add(string.Format("articulation {0:0.0} circle {1:0.0} moldboard tip {2:0.0} side shift {3:0.00}", grader.articulation.angle, grader.circleRotation.angle, grader.moldboardTip.angle, grader.moldboardSideShift.position));
        if (body is VPHydraulicTrackedVehicleController tracked) parts.Add(string.Format("tracks {0:0.0}/{1:0.0}", tracked.leftTrackInput, tracked.rightTrackInput));
        var seat = vehicle.Dynamics.GetInteriorComponent<VehicleDynamics.BackhoeLoader>();
        if (seat != null) parts.Add("seat " + seat.SeatPosition);
        var soil = Object.FindObjectOfType<TellaDor.Services.DeformableTerrains.Manager>();
        if (soil != null) parts.Add("dug soil particles " + soil.GetNActiveParticles());
        return parts.Count == 0 ? null : string.Join(", ", parts);
    }
}
