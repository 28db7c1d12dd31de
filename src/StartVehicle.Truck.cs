using System.Collections.Generic;
using TellaDor.Services.Audio.Managers;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Input;
using VehicleFactory;
using VehiclePhysics;

/// <summary>
/// The off-road truck: a three-axle road vehicle with an eight-speed automatic gearbox, a
/// five-level retarder (its controller lets it act only off the throttle, in gear and with the
/// clutch up), a transfer box (low, neutral and high ranges engaged in N while stopped),
/// rabbit/turtle modes (turtle limits it to 25 km/h), lockable differentials, air conditioning,
/// tyre inflation, the off-road check of its wheels' ground, breakdowns and a 10 t cargo. The
/// driver input adds the retarder steps, the load buttons and the breakdown buttons; the
/// component inputs drive the transfer box, rabbit/turtle, locks, air and tyres.
/// </summary>
public static partial class StartVehicle
{
    public const int TruckId = 2;

    /// <summary>
    /// The transfer box range buttons: low, neutral and high.
    /// </summary>
    public const int TransferLow = 620, TransferNeutral = 621, TransferHigh = 622;

    /// <summary>
    /// The retarder lever's positions, off and levels 1 to 5 (630 to 635); 110 and 111 step it
    /// up and down.
    /// </summary>
    public const int RetarderOff = 630;

    /// <summary>
    /// The breakdown buttons of the road vehicles: a puncture and an engine failure (198 repairs
    /// all).
    /// </summary>
    public const int PunctureButton = 623, EngineFailureButton = 624;

    private static void AddTruck(VehicleDatabase.DataModel.DataModelManager database, VehiclePiecesCollection pieces)
    {
        var root = Prefab("TruckRoot");
        root.AddComponent<BaseUserVehicle>();
        var input = RoadInput(root);
        input.brakes.retarderPositions = new List<BaseInputModule.InputToValue>();
        for (int level = 0; level <= 5; level++) input.brakes.retarderPositions.Add(new BaseInputModule.InputToValue("Retarder" + level, level, RetarderOff + level));
        input.cargoInput = new CargoInput { enabled = true };
        AddBreakdownInput(root);
        StartScene.Serialize(root.AddComponent<ConfigurableInput>(), "inputModules", new BaseInputModule[]
        {
            new TransferBoxInput
            {
                enabled = true,
                ranges = new List<TransferBoxInput.Range>
                {
                    new TransferBoxInput.Range { type = TransferBoxInput.InputType.LOW, actionId = TransferLow, gearsRatio = 2.5f },
                    new TransferBoxInput.Range { type = TransferBoxInput.InputType.NEUTRAL, actionId = TransferNeutral, gearsRatio = 1f },
                    new TransferBoxInput.Range { type = TransferBoxInput.InputType.HIGH, actionId = TransferHigh, gearsRatio = 1f }
                }
            },
            new RabbitTurtleInput { enabled = true },
            new DifferentialLockInput { enabled = true },
            new AirConditioningInput { enabled = true },
            new AutomaticInflationTireInput { enabled = true }
        });

        var physics = Prefab("TruckPhysics");
        var controller = RoadPhysics(physics, 3);
        StartPerception.AddPerception(physics);
        AddWindshield(physics);
        controller.maxSpeed = 25f;
        controller.acceleration = 1.5f;
        controller.idleRpm = 600f;
        controller.maxRpm = 2400f;
        controller.wheelbase = 5f;
        controller.gearbox.forwardGearRatios = new[] { 9f, 6.5f, 4.8f, 3.6f, 2.6f, 1.9f, 1.35f, 1f };
        controller.retarder.levels = 5;
        var brakes = physics.GetComponent<VehicleBrakes>();
        brakes.retarderLevels = 5;
        var engine = physics.GetComponent<VehicleEngine>();
        engine.idleRpm = 600f;
        engine.maxRpm = 2400f;
        physics.GetComponent<BreakdownController>().breakdowns.AddRange(new[] { Id.Puncture, Id.BlowoutLeftTire, Id.EngineFailure });
        physics.AddComponent<RetarderController>();
        physics.AddComponent<RabbitTurtleControl>();
        var transferBox = physics.AddComponent<TransferBoxComponent>();
        StartScene.Serialize(transferBox, "_currentInputType", TransferBoxInput.InputType.HIGH);
        StartScene.Serialize(transferBox, "_currentEngagedType", TransferBoxInput.InputType.HIGH);
        physics.AddComponent<DifferentialLock>();
        physics.AddComponent<AirConditioning>();
        physics.AddComponent<TirePressureEmulatorComponent>();
        physics.AddComponent<VPTirePressureEmulator>();
        physics.AddComponent<OffroadController>();

        var cargo = Prefab("TruckCargo").AddComponent<CargoManager>();
        cargo.settings.capacity = 10000f;

        database.userData.userVehicles.Add(new VehicleDatabase.DataModel.UserVehicle { id = TruckId, key = "Truck", motorVehicle = new VehicleDatabase.DataModel.MotorVehicle { SerializedSettings = { SpeedLimit = 80 } }, vehicleSounds = Sounds(PickupTerrainsAudio), hudData = StartHud.HudData(StartHud.Family.RoadVehicle) });
        var truck = Pieces(TruckId, "TruckRoot", "TruckPhysics");
        truck.cargoPrefab = Piece("cargo", "TruckCargo");
        pieces.motorVehiclePieceCollections.Add(truck);
        VehicleLog.AddProbe(TruckState);
    }

    /// <summary>
    /// The off-road truck's wheel sounds: skid, rolling on asphalt or earth, for the grounds the
    /// scene has.
    /// </summary>
    private static void PickupTerrainsAudio(GameObject managers)
    {
        var audio = managers.AddComponent<PickupTerrainsAudioManager>();
        audio._asphaltMaterial = StartGrounds.Material(StartGrounds.Asphalt);
        audio._gravelMaterial = StartGrounds.Material(StartGrounds.Gravel);
    }

    /// <summary>
    /// The breakdown buttons: a puncture, an engine failure, and repair all.
    /// </summary>
    private static void AddBreakdownInput(GameObject root)
    {
        root.AddComponent<CommonInput>().breakdownInput = new BreakdownInput
        {
            enabled = true,
            breakdownList = new List<BreakdownInput.Element>
            {
                new BreakdownInput.Element { actionId = PunctureButton, breakdownId = Id.Puncture },
                new BreakdownInput.Element { actionId = EngineFailureButton, breakdownId = Id.EngineFailure }
            }
        };
    }

    private static string TruckState(IUserVehicle vehicle)
    {
        var dynamics = vehicle.Dynamics;
        var transfer = dynamics.GetInteriorComponent<TransferBoxComponent>();
        var retarder = dynamics.GetInteriorComponent<RetarderController>();
        var rabbitTurtle = dynamics.GetInteriorComponent<RabbitTurtleControl>();
        if (transfer == null || retarder == null || rabbitTurtle == null) return null;
        var locks = dynamics.GetInteriorComponent<DifferentialLock>();
        var tyres = dynamics.GetInteriorComponent<TirePressureEmulatorComponent>();
        var cargo = dynamics.GetInteriorComponent<CargoManager>();
        var offroad = dynamics.GetInteriorComponent<OffroadController>();
        var context = Zenject.ProjectContext.Instance.Container.Resolve<TellaDor.Services.IContextService>().ModifiedExerciseParameteres;
        return string.Format("transfer ratio {0:0.0}, retarder {1} acting {2}, {3}, locks front {4} rear {5} long {6}, tyres {7}, load {8:0}%{9}{10}",
            ((VPVehicleController)dynamics.VehicleBase).centerDifferential.gearRatio,
            retarder.RealRetarderLevel, dynamics.VehicleBase.data.Get(Channel.Input, InputData.FastRetarder), rabbitTurtle.CurrentMode,
            OnOff(locks.FrontLock), OnOff(locks.RearLock), OnOff(locks.LongLock), tyres.EnableSystem ? "inflation on" : "inflation off",
            cargo.FillLevel() * 100f, offroad.IsOffroad ? ", off road" : "", context.TryGetValue("WEIGHT_CHARGE", out var load) ? " (exercise WEIGHT_CHARGE " + load + ")" : "");
    }
}
