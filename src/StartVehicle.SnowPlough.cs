using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Input;
using VehicleFactory;

/// <summary>
/// The snow plough: a two-axle truck with a front plough of two blades (lifted together, each
/// turned by its lever, floating on the ground when asked, their edges dragging on the ground
/// while down) and a salt spreader behind, and what it carries for the deformable snow (where the
/// surfaces are cast from, each blade's cleaners and spray, the instructor's snow camera).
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
        AddWindshield(physics);
        controller.maxSpeed = 20f;
        controller.acceleration = 1.5f;
        controller.maxRpm = 2400f;
        var plough = Part(physics, "Plough", new Vector3(0f, 0.3f, 4f));
        var snowPlow = plough.AddComponent<SnowPlow>();
        var descriptor = physics.AddComponent<SnowPlowDescriptor>();
        descriptor.surfaceCastPosition = plough.transform;
        var cleaners = Cleaners();
        var spray = Spray();
        foreach (var (name, correction) in new[] { ("LeftBlade", -1f), ("RightBlade", 1f) })
        {
            var blade = Part(plough, name, new Vector3(correction, 0f, 0f)).AddComponent<Blade>();
            StartScene.Serialize(blade, "turnLimits", new Vector2(-30f, 30f));
            StartScene.Serialize(blade, "maxTurnSpeed", 10f);
            blade.Configure(correction, 0.5f, false);
            // Its edge drags on the ground while the plough is down.
            var edge = blade.gameObject.AddComponent<BoxCollider>();
            edge.isTrigger = true;
            edge.center = new Vector3(0f, -0.25f, 0f);
            edge.size = new Vector3(2f, 0.2f, 0.5f);
            blade.gameObject.AddComponent<BladeDraggingTrigger>();
            StartScene.Serialize(snowPlow, name == "LeftBlade" ? "leftBlade" : "rightBlade", blade);
            descriptor.snowPlowObjects.Add(new SnowPlowDescriptor.SnowPlowObjects
            {
                _cleaners = cleaners,
                _bones = blade.transform,
                _particleSystem = new BladeParticleSystem { particleSystemGO = spray, bladePosition = name == "LeftBlade" ? BladeParticleSystem.BladePosition.Left : BladeParticleSystem.BladePosition.Right }
            });
        }
        descriptor._additionalCamera = new GameObject("SnowCamera", typeof(Camera));
        EngineHost.MakeAsset(descriptor._additionalCamera);
        var spreader = (SaltSpreader)snowPlow.SaltSpreader;
        StartScene.Serialize(spreader, "maxSpread", 2f);
        StartScene.Serialize(spreader, "maxSpreadInput", 1f);

        database.userData.userVehicles.Add(new VehicleDatabase.DataModel.UserVehicle { id = SnowPloughId, key = "SnowPlough", snowThickness = true, motorVehicle = new VehicleDatabase.DataModel.MotorVehicle { SerializedSettings = { SpeedLimit = 50 } }, vehicleSounds = Sounds(managers => { SkidAndWheelsAudio(managers); managers.AddComponent<TellaDor.Services.Audio.Managers.BladeDraggingAudioManager>(); }), hudData = StartHud.HudData(StartHud.Family.RoadVehicle) });
        pieces.motorVehiclePieceCollections.Add(Pieces(SnowPloughId, "SnowPloughRoot", "SnowPloughPhysics"));
        VehicleLog.AddProbe(SnowPloughState);
    }

    /// <summary>
    /// A blade's cleaners, spawned over the network (an entity with its network identity): the
    /// deformer that presses the snow under the blade's edge (2 m wide, its bottom on the ground
    /// with the plough down), kept on the blade.
    /// </summary>
    private static GameObject Cleaners()
    {
        var cleaners = Prefab("SnowPloughCleaners");
        cleaners.AddComponent<UnityEngine.Networking.NetworkIdentity>();
        cleaners.AddComponent<AttachToSnowPlowVehicleSync>();
        var deformer = cleaners.AddComponent<SurfaceDeformer>();
        deformer.center = new Vector3(0f, -0.2f, 0f);
        deformer.size = new Vector3(2f, 0.2f, 0.5f);
        return cleaners;
    }

    /// <summary>
    /// A blade's snow spray, spawned over the network.
    /// </summary>
    private static GameObject Spray()
    {
        var spray = Prefab("SnowPloughSpray");
        spray.AddComponent<UnityEngine.Networking.NetworkIdentity>();
        spray.AddComponent<ParticleSystem>();
        return spray;
    }

    private static string SnowPloughState(IUserVehicle vehicle)
    {
        var plough = vehicle.Dynamics.GetInteriorComponent<ISnowPlow>();
        if (plough == null) return null;
        var body = vehicle.Dynamics.VehicleTransform.Transform;
        return string.Format("plough lift {0:0.00}{1}, blades {2:0.0}/{3:0.0}, salt {4} {5:0.00}{6}", plough.Lift, plough.IsInFloatingMode ? " floating" : "", plough.LeftBlade.Turn, plough.RightBlade.Turn,
            plough.SaltSpreader.IsOn ? "on" : "off", plough.SaltSpreader.SpreadRate, SnowState(body));
    }

    /// <summary>
    /// The deformable snow's offset ahead of the plough and behind the truck, where there is any.
    /// </summary>
    private static string SnowState(Transform body)
    {
        float? ahead = Snow(body.TransformPoint(0f, 1f, 8f)), behind = Snow(body.TransformPoint(0f, 1f, -4f));
        return ahead == null && behind == null ? "" : string.Format(", snow ahead {0:0.00} behind {1:0.00}", ahead ?? 0f, behind ?? 0f);
    }

    private static float? Snow(Vector3 above)
    {
        if (!Physics.Raycast(above, Vector3.down, out RaycastHit hit, 10f, LayerMask.GetMask("Water"))) return null;
        var surface = hit.collider.GetComponent<DeformableSurface>();
        return surface == null ? (float?)null : surface.GetCollisionOffset(above);
    }
}
