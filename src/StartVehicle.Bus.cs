/*
 * Registers the bus: it builds root, physics and passenger-load prefabs and a sound set, adds a
 * user-vehicle entry with a speed limit of 50, and links the prefabs into a piece collection by
 * name under BusId. BusState is added as a log probe that reads the doors, load and stop requests
 * back from a running vehicle.
 */
using TellaDor.Services.Audio.Managers;
using TellaDor.Services.Passengers;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Input;
using VehicleFactory;

/// <summary>
/// The city bus: a two-axle road vehicle with a main door in front and two secondary doors
/// (their buttons open and close them), its passengers (their load, 6 t when full, and their stop
/// requests) and the bus sounds (crowd, bell, doors).
/// </summary>
public static partial class StartVehicle
{
    public const int BusId = 3;

    private static void AddBus(VehicleDatabase.DataModel.DataModelManager database, VehiclePiecesCollection pieces)
    {
        var root = Prefab("BusRoot");
        root.AddComponent<BaseUserVehicle>();
        var input = RoadInput(root);
        input.doorsInput = new DoorsInput { enabled = true };
        input.cargoInput = new CargoInput { enabled = true };
        AddBreakdownInput(root);
        root.AddComponent<BusPassengers>();

        var physics = Prefab("BusPhysics");
        var controller = RoadPhysics(physics, 2);
        StartPerception.AddPerception(physics);
        AddWindshield(physics);
        controller.maxSpeed = 22f;
        controller.acceleration = 1.5f;
        controller.maxRpm = 2400f;
        controller.wheelbase = 6f;
        // Only puncture and engine failure can be triggered on the bus.
        physics.GetComponent<VehicleDynamics.Breakdown.BreakdownController>().breakdowns.AddRange(new[] { VehicleDynamics.Breakdown.Id.Puncture, VehicleDynamics.Breakdown.Id.EngineFailure });
        var doors = physics.AddComponent<DoorCollection>();
        // Doors are added front, middle, rear, on x 1.2 at z 5, 0 and -4; BusState reads them by
        // indices 0, 1 and 2 in that order.
        foreach (var (name, z) in new[] { ("FrontDoor", 5f), ("MiddleDoor", 0f), ("RearDoor", -4f) })
            doors.doors.Add(Part(physics, name, new Vector3(1.2f, 0f, z)).AddComponent<Door>());

        Prefab("BusPassengersLoad").AddComponent<CargoManager>().settings.capacity = 6000f;

        var sounds = Sounds(SkidAndWheelsAudio);
        // Reflection reads VehicleSounds' private _audioManagers field. If that field is renamed,
        // GetField returns null and GetValue throws at run time.
        var managers = (GameObject[])typeof(VehicleSounds).GetField("_audioManagers", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(sounds);
        // Only the first audio manager gets the bus and door sound managers.
        managers[0].AddComponent<BusAudioManager>();
        managers[0].AddComponent<OpenBusDoorAudioManager>();
        database.userData.userVehicles.Add(new VehicleDatabase.DataModel.UserVehicle { id = BusId, key = "Bus", isBus = true, motorVehicle = new VehicleDatabase.DataModel.MotorVehicle { SerializedSettings = { SpeedLimit = 50 } }, vehicleSounds = sounds, hudData = StartHud.HudData(StartHud.Family.RoadVehicle) });
        var bus = Pieces(BusId, "BusRoot", "BusPhysics");
        bus.cargoPrefab = Piece("cargo", "BusPassengersLoad");
        pieces.motorVehiclePieceCollections.Add(bus);
        VehicleLog.AddProbe(BusState);
    }

    private static string BusState(IUserVehicle vehicle)
    {
        var doors = vehicle.Dynamics.GetInteriorComponent<DoorCollection>();
        var passengers = vehicle.GetComponentInVehicle<BusPassengers>();
        // Returns null for any vehicle lacking a door collection or bus passengers, such as a
        // two-wheeler.
        if (doors == null || passengers == null) return null;
        var load = vehicle.Dynamics.GetInteriorComponent<CargoManager>();
        // FillLevel is scaled by 100 and rounded, so 0.42 gives "passengers 42%". The text ", stop
        // requested" is appended only while a passenger asks to stop.
        return string.Format("doors front {0} middle {1} rear {2}, passengers {3:0}%{4}", doors.IsOpen(0) ? "open" : "shut", doors.IsOpen(1) ? "open" : "shut", doors.IsOpen(2) ? "open" : "shut",
            load.FillLevel() * 100f, passengers.AnyStopRequest() ? ", stop requested" : "");
    }
}
