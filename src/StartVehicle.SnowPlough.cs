using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Input;
using VehicleFactory;

/// <summary>
/// The snow plough: a two-axle truck with a front plough of two blades (lifted together, each
/// turned by its lever, floating on the ground when asked) and a salt spreader behind, and what
/// it carries for the deformable snow (where the surfaces are cast from, each blade's cleaners).
/// </summary>
public static partial class StartVehicle
{
    public const int SnowPloughId = 13;

    private static void AddSnowPlough(VehicleDatabase.DataModel.DataModelManager database, VehiclePiecesCollection pieces)
    {
        var root = Prefab("SnowPloughRoot");
        root.AddComponent<BaseUserVehicle>();
        RoadInput(root);
        root.AddComponent<SnowRemovalVehicleInput>().snowPlowInput = new SnowPlowInput { enabled = true };

        var physics = Prefab("SnowPloughPhysics");
        var controller = RoadPhysics(physics, 2);
        StartPerception.AddPerception(physics);
        controller.maxSpeed = 20f;
        controller.acceleration = 1.5f;
        controller.maxRpm = 2400f;
        var plough = Part(physics, "Plough", new Vector3(0f, 0.3f, 4f));
        var snowPlow = plough.AddComponent<SnowPlow>();
        var descriptor = physics.AddComponent<SnowPlowDescriptor>();
        descriptor.surfaceCastPosition = plough.transform;
        foreach (var (name, correction) in new[] { ("LeftBlade", -1f), ("RightBlade", 1f) })
        {
            var blade = Part(plough, name, new Vector3(correction, 0f, 0f)).AddComponent<Blade>();
            StartScene.Serialize(blade, "turnLimits", new Vector2(-30f, 30f));
            StartScene.Serialize(blade, "maxTurnSpeed", 10f);
            blade.Configure(correction, 0.5f, false);
            StartScene.Serialize(snowPlow, name == "LeftBlade" ? "leftBlade" : "rightBlade", blade);
            descriptor.snowPlowObjects.Add(new SnowPlowDescriptor.SnowPlowObjects { _cleaners = Part(blade.gameObject, "Cleaners", Vector3.zero), _bones = blade.transform });
        }
        var spreader = (SaltSpreader)snowPlow.SaltSpreader;
        StartScene.Serialize(spreader, "maxSpread", 2f);
        StartScene.Serialize(spreader, "maxSpreadInput", 1f);

        database.userData.userVehicles.Add(new VehicleDatabase.DataModel.UserVehicle { id = SnowPloughId, key = "SnowPlough", snowThickness = true, motorVehicle = new VehicleDatabase.DataModel.MotorVehicle { SerializedSettings = { SpeedLimit = 50 } }, vehicleSounds = Sounds(SkidAndWheelsAudio), hudData = StartHud.HudData(StartHud.Family.RoadVehicle) });
        pieces.motorVehiclePieceCollections.Add(Pieces(SnowPloughId, "SnowPloughRoot", "SnowPloughPhysics"));
        VehicleLog.AddProbe(SnowPloughState);
    }

    private static string SnowPloughState(IUserVehicle vehicle)
    {
        var plough = vehicle.Dynamics.GetInteriorComponent<ISnowPlow>();
        if (plough == null) return null;
        return string.Format("plough lift {0:0.00}{1}, blades {2:0.0}/{3:0.0}, salt {4} {5:0.00}", plough.Lift, plough.IsInFloatingMode ? " floating" : "", plough.LeftBlade.Turn, plough.RightBlade.Turn,
            plough.SaltSpreader.IsOn ? "on" : "off", plough.SaltSpreader.SpreadRate);
    }
}
