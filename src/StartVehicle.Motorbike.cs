/*
 * Registers the motorbike and the scooter through one routine, where the scooter flag picks the
 * input class, ignition, gearbox kind, clutch and gear-input state, stall behaviour and engine
 * figures. For each, the key names the root, physics and model prefabs and the database entry, and
 * the id ties that entry to its piece collection. TwoWheelerState is added once as a log probe
 * serving both.
 */
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Input;
using VehicleFactory;
using VehiclePhysics;

/// <summary>
/// The two-wheelers: the motorbike (five-speed manual with clutch lever and foot shifter) and the
/// scooter (CVT, started with the brake lever pulled). Both lean into the turns (the lean that
/// the seat sensors give, steering the rear wheel and the handlebar), push on the kickstand and
/// are walked by the maneuver handle; front and rear brake levers, ignition switch and starter.
/// </summary>
public static partial class StartVehicle
{
    /// <summary>
    /// Each id is used for both the database entry and the piece collection, so the two match.
    /// </summary>
    public const int MotorbikeId = 4, ScooterId = 5;

    /// <summary>
    /// The two-wheelers' buttons and axes: the lean (seat sensors), the kickstand, the maneuver
    /// handle and the foot shifter.
    /// </summary>
    public const int LeanAxis = 640, KickstandButton = 641, ManeuverAxis = 642, GearUpButton = 643, GearDownButton = 644;

    private static void AddTwoWheelers(VehicleDatabase.DataModel.DataModelManager database, VehiclePiecesCollection pieces)
    {
        AddTwoWheeler(database, pieces, MotorbikeId, "Motorbike", false);
        AddTwoWheeler(database, pieces, ScooterId, "Scooter", true);
        VehicleLog.AddProbe(TwoWheelerState);
    }

    private static void AddTwoWheeler(VehicleDatabase.DataModel.DataModelManager database, VehiclePiecesCollection pieces, int id, string key, bool scooter)
    {
        var root = Prefab(key + "Root");
        root.AddComponent<BaseUserVehicle>();
        // The input objects are built once and handed to whichever input class is added. The
        // scooter's gear and clutch inputs exist but are disabled.
        var steering = new MotorBikeHandleBarInput { enabled = true };
        var throttle = new ThresholdAxisInput { enabled = true, inputActionId = 26, axisId = InputData.Throttle };
        var gearbox = new SimpleGearInput { enabled = !scooter, gearUp = GearUpButton, gearDown = GearDownButton };
        var clutch = new ThresholdAxisInput { enabled = !scooter, inputActionId = 27, axisId = InputData.Clutch };
        var brakes = new MotorcycleBrakesInput { enabled = true };
        var lean = new LeanInput { enabled = true, inputActionId = LeanAxis };
        var kickstand = new kickstandInput { enabled = true, kickstandButton = KickstandButton };
        var maneuver = new ManeuverInput { enabled = true, inputActionId = ManeuverAxis };
        if (scooter)
        {
            // The tuple fills nine input fields at once; the two branches differ only in the input
            // component and its ignition type.
            var input = root.AddComponent<ScooterInput>();
            (input.steeringWheel, input.throttle, input.clutch, input.ignition, input.geabox, input.brakes, input.lean, input.kickstand, input.maneuver) =
                (steering, throttle, clutch, new ScooterIgnitionInput { enabled = true }, gearbox, brakes, lean, kickstand, maneuver);
        }
        else
        {
            var input = root.AddComponent<MotorcycleInput>();
            (input.steeringWheel, input.throttle, input.clutch, input.ignition, input.geabox, input.brakes, input.lean, input.kickstand, input.maneuver) =
                (steering, throttle, clutch, new MotorcycleIgnitionInput { enabled = true }, gearbox, brakes, lean, kickstand, maneuver);
        }

        var physics = Prefab(key + "Physics");
        var controller = RoadPhysics<VPTwoWheelController>(physics, 2, false);
        // The parking sensor of the returned perception piece is turned off for two-wheelers,
        // while the bus keeps its own.
        StartPerception.AddPerception(physics).parkingSensor.enabled = false;
        AddSensors(physics);
        // Scooter against motorbike: top speed 25 against 40, acceleration 2.5 against 4, max rpm
        // 8000 against 10000. The 1.4 wheelbase is shared.
        controller.maxSpeed = scooter ? 25f : 40f;
        controller.acceleration = scooter ? 2.5f : 4f;
        controller.wheelbase = 1.4f;
        controller.track = 0f;
        controller.maxRpm = scooter ? 8000f : 10000f;
        // The motorbike's engine, on its clutch and foot shifter, can stall; the scooter's automatic cannot.
        physics.GetComponent<VehicleEngine>().canStall = !scooter;
        var vehicle = physics.GetComponent<Vehicle>();
        // TwoWheelerState recognises a two-wheeler by finding this Kickstand together with the
        // lean component.
        vehicle.interiorObjects.Add(new Kickstand());
        if (scooter)
        {
            var cvt = new CVT();
            // The CVT's ratios are set by field name to a range of 0.8 to 3, so a renamed field is
            // not caught by the compiler.
            StartScene.Serialize(cvt, "maxRatio", 3f);
            StartScene.Serialize(cvt, "minRatio", 0.8f);
            vehicle.interiorObjects.Add(cvt);
        }
        else vehicle.interiorObjects.Add(new GearboxController());
        vehicle.interiorObjects.Add(new IgnitionController());
        physics.AddComponent<ManeuverController>();
        var leanControl = physics.AddComponent<MotorcycleLeanWorkarround>();
        // Both curves are flat, returning 1 for any input from 0 to 1.
        leanControl.handlebarCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
        leanControl.inclinationCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
        // Wheel 0 turns up to 30 and wheel 1, the rear, up to 7.
        leanControl.frontWheel = new MotorcycleLeanWorkarround.WheelTurn { index = 0, maxAngle = 30f };
        leanControl.rearWheel = new MotorcycleLeanWorkarround.WheelTurn { index = 1, maxAngle = 7f };

        database.userData.userVehicles.Add(new VehicleDatabase.DataModel.UserVehicle { id = id, key = key, motorVehicle = new VehicleDatabase.DataModel.MotorVehicle { SerializedSettings = { SpeedLimit = 50 } }, vehicleSounds = Sounds(SkidAndWheelsAudio), hudData = StartHud.HudData(StartHud.Family.RoadVehicle) });
        var model = Prefab(key + "Model");
        // The external camera pivots go on a separate object, made an asset before
        // AddVehiclePivots links it with the model.
        var externalPivots = new GameObject(key + "ExternalCameraPivots");
        EngineHost.MakeAsset(externalPivots);
        StartCameras.AddVehiclePivots(model, externalPivots);
        StartCameras.AddDriverBehaviour(model, CAMERA_BEHAVIOUR.SIM_DRIVER_DETACHED);
        model.AddComponent<BodyLeanDescriptor>().bodyMaxLean = 20f;
        var bike = Pieces(id, key + "Root", key + "Physics");
        // The model piece is looked up by the same key-based name as its prefab.
        bike.model3DPrefab = Piece("model3D", key + "Model");
        pieces.motorVehiclePieceCollections.Add(bike);
    }

    private static string TwoWheelerState(IUserVehicle vehicle)
    {
        var lean = vehicle.Dynamics.GetInteriorComponent<MotorcycleLeanWorkarround>();
        var kickstand = vehicle.Dynamics.GetInteriorComponent<Kickstand>();
        // Returns null unless both the lean component and a kickstand are found, so a bus yields
        // null.
        if (lean == null || kickstand == null) return null;
        var maneuver = vehicle.Dynamics.GetInteriorComponent<ManeuverController>();
        // The raw steer input is divided by 10000, so 5000 prints as 0.50. A sample line reads
        // "lean input 0.25 bank 12.3, steer 0.50, kickstand up, maneuver force 0.0".
        return string.Format("lean input {0:0.00} bank {1:0.0}, steer {2:0.00}, kickstand {3}, maneuver force {4:0.0}",
            lean.LeanInput, lean.BankAngle, vehicle.Dynamics.VehicleBase.data.Get(Channel.Input, InputData.Steer) / 10000f, kickstand.IsMounted ? "down" : "up", maneuver.ResultForce.z);
    }
}
