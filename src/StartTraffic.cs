using System.Collections.Generic;
using System.Linq;
using Assets.platform.installers;
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using Zenject;

/// <summary>
/// The road traffic of the start scene. A scene that holds a traffic network gets the traffic
/// installer with what its prefab would hold: the traffic service, the traffic vehicle factory
/// with plain cars' pieces, the user vehicle's encapsulating collider and the player finder. An
/// exercise whose scenario has traffic gets the town's network and traffic setting built first.
/// Any other scene gets the fake traffic.
/// </summary>
public static class StartTraffic
{
    public static MonoInstaller AddTrafficInstaller(GameObject scene)
    {
        var order = ServicesInitializationList.SceneInitializationOrder;
        order.Remove(typeof(IVehicleService));
        order.Remove(typeof(ITrafficService));
        if (Object.FindObjectOfType<TSMainManager>() == null && ScenarioHasTraffic())
            AddTown();
        if (Object.FindObjectOfType<TSMainManager>() == null)
            return scene.AddComponent<FakeTrafficInstaller>();

        // The traffic service rides on the user vehicle: it starts once the vehicle exists and
        // before the spawner places it, so that the placing finds the player finder.
        order.Add(typeof(IVehicleService));
        order.Add(typeof(ITrafficService));

        var installer = scene.AddComponent<TrafficInstaller>();
        StartScene.Serialize(installer, "_trafficService", NewPrefab("TrafficService").AddComponent<TrafficService>().gameObject);
        var factory = NewPrefab("TrafficVehicleFactoryService").AddComponent<TrafficVehicleFactoryService>();
        factory.Vehicles.Add(PlainCar(TrafficVehicleInfo.Id.Focus, "Focus"));
        factory.Vehicles.Add(PlainCar(TrafficVehicleInfo.Id.Golf, "Golf"));
        factory.Vehicles.Add(PlainCar(TrafficVehicleInfo.Id.CRV, "CRV"));
        factory.Vehicles.Add(PlainCar(TrafficVehicleInfo.Id.Ambulance, "Ambulance"));
        StartScene.Serialize(installer, "_trafficVehiclesFactory", factory.gameObject);
        var playerFinder = NewPrefab("PlayerFinder");
        playerFinder.AddComponent<JALTALORTrafficPlayerFinder>();
        playerFinder.AddComponent<JALTALORPlayerReservePoints>();
        installer.settings = new TrafficInstaller.Settings
        {
            encapsulateColliderPrefab = NewPrefab("EncapsulateCollider").AddComponent<EncapsulateColliderUtility>(),
            PlayerFinder = playerFinder.GetComponent<JALTALORTrafficPlayerFinder>(),
        };
        return installer;
    }

    /// <summary>
    /// A traffic car's root (driver, navigator, body), physics (collider, wheels) and model, as
    /// entities loaded by name.
    /// </summary>
    private static TrafficVehiclePieceCollection PlainCar(TrafficVehicleInfo.Id id, string name)
    {
        var root = NewPrefab(name + "Root");
        root.AddComponent<Rigidbody>();
        root.AddComponent<MultiTag>();
        root.AddComponent<TrafficVehicleType>().VehicleInfo = id;
        root.AddComponent<TrafficParticleEmmiter>();
        var body = root.AddComponent<JALTALORTrafficSimpleCar>();
        body.FrontWheels = new WheelCollider[1];
        body.BackWheels = new WheelCollider[1];
        body.BrakeLights.ShaderPropertyName = "_BrakeLights";
        body.DipLights.ShaderPropertyName = "_DipLights";
        body.LeftBlinkerLights.ShaderPropertyName = "_LeftBlinker";
        body.RightBlinkerLights.ShaderPropertyName = "_RightBlinker";
        root.AddComponent<JALTALORTrafficAI>().frontWheels = new Transform[1];
        root.AddComponent<JALTALORTrafficNavigator>();

        var physics = NewPrefab(name + "Physics");
        physics.layer = LayerMask.NameToLayer("P_Traffic");
        var box = physics.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.75f, 0f);
        box.size = new Vector3(2f, 1.5f, 4.5f);
        var descriptor = physics.AddComponent<JALTALORTrafficVehiclePhysicsDescriptor>();
        var front = new GameObject("FrontWheel").AddComponent<WheelCollider>();
        front.transform.SetParent(physics.transform);
        var back = new GameObject("BackWheel").AddComponent<WheelCollider>();
        back.transform.SetParent(physics.transform);
        StartScene.Serialize(descriptor, "_frontWheels", new System.Collections.Generic.List<WheelCollider> { front });
        StartScene.Serialize(descriptor, "_backWheels", new System.Collections.Generic.List<WheelCollider> { back });
        StartScene.Serialize(descriptor, "_collider", box);

        var model = NewPrefab(name + "Model3D");
        model.AddComponent<JALTALORTrafficVehicleGraphicsDescriptor>().ChasisRenderer = model.AddComponent<MeshRenderer>();
        AddWheels(model, name, front, back);
        // The pieces stand out of sight, where the scenery keeps its unused assets, so that a new
        // car comes out there and not on the road until the spawner places it.
        foreach (var piece in new[] { root, physics, model })
        {
            piece.transform.position = new Vector3(5000f, 5000f, 5000f);
            Resources.Register(piece.name.ToBundlePrefabString(), piece);
        }

        return new TrafficVehiclePieceCollection
        {
            id = id,
            rootPrefab = new VehiclePiece { name = "root", entityName = root.name },
            physicsPrefab = new VehiclePiece { name = "physics", entityName = physics.name },
            model3DPrefab = new VehiclePiece { name = "model3D", entityName = model.name },
        };
    }

    /// <summary>
    /// The model's visual wheels, which the physics wheels turn, and the rim that the wheel
    /// creator puts on each, showing a row of its texture.
    /// </summary>
    private static void AddWheels(GameObject model, string name, WheelCollider front, WheelCollider back)
    {
        var wheels = model.AddComponent<WheelsPivotDescriptor>();
        var rim = NewPrefab(name + "Rim");
        rim.AddComponent<MeshRenderer>();
        wheels.GosToInstiantate.Add(rim);
        foreach (var (wheel, visuals) in new[] { (front, wheels.FrontWheels), (back, wheels.BackWheels) })
        {
            wheel.gameObject.AddComponent<Assets.platform.traffic.Core.iTS.Simple_Car_Physics.Scripts.JALTALORTrafficSimpleCar_Wheel>();
            var visual = new GameObject(wheel.name + "Visual").transform;
            visual.SetParent(model.transform, false);
            visuals.Add(visual);
            wheels.TransformPivots.Add(new VehicleTextureDescriptor.MyList { TransformPivot = visual, RandomPositionEnable = true });
        }
        model.AddComponent<WheelPivotCreator>();
    }

    /// <summary>
    /// Whether the chosen exercise's scenario has traffic (its value in the parameter database).
    /// </summary>
    private static bool ScenarioHasTraffic()
    {
        if (ProjectContext.Instance == null) return false;
        var project = ProjectContext.Instance.Container;
        if (!project.Resolve<IContextService>().OriginalExerciseParameteres.TryGetValue("SCENARIO", out string scenario)) return false;
        var value = project.Resolve<IConfiguration>().OriginalSimParametersDB.GetParamByID("SCENARIO")?.Values.FirstOrDefault(v => v.Value == scenario);
        return value != null && value.HasTraffic == "1";
    }

    /// <summary>
    /// The town the traffic runs in: its lane network along the road and the traffic setting
    /// with the cars, the crossing entities, the hazards and the roadside charges it holds.
    /// </summary>
    private static void AddTown()
    {
        var network = new GameObject("TrafficNetwork");
        var manager = network.AddComponent<TSMainManager>();
        // Traffic cars of any type take the side lanes; the user's lanes take none, only the
        // user's vehicle type may drive them.
        var anyType = (TSLaneInfo.VehicleType)(-1);
        var userOnly = (TSLaneInfo.VehicleType)(1 << (int)TSLaneInfo.VehicleType.user_Light);
        var userLane = Lane(new Vector3(0f, 0f, -100f), new Vector3(0f, 0f, 200f), userOnly);
        userLane.laneLinkRight = 0;
        userLane.laneLinkLeft = 1;
        var right = Lane(new Vector3(3.5f, 0f, -100f), new Vector3(3.5f, 0f, 200f), anyType);
        var oncoming = Lane(new Vector3(-3.5f, 0f, 460f), new Vector3(-3.5f, 0f, 210f), anyType);
        manager.lanes = new[]
        {
            right,
            oncoming,
            userLane,
            Lane(new Vector3(0f, 0f, 210f), new Vector3(0f, 0f, 460f), userOnly),
            Lane(new Vector3(3.5f, 0f, 210f), new Vector3(3.5f, 0f, 460f), anyType),
            Lane(new Vector3(-3.5f, 0f, 200f), new Vector3(-3.5f, 0f, -100f), anyType),
        };
        // At z 200 a junction: each lane goes on straight through it into the lane beyond (the
        // user's into lane 3, the right one into lane 4, the oncoming one into lane 5) under its
        // traffic light; the cross street's two approaches have theirs.
        userLane.connectors = new[] { Crossing(new Vector3(0f, 0f, 200f), new Vector3(0f, 0f, 210f), 3) };
        right.connectors = new[] { Crossing(new Vector3(3.5f, 0f, 200f), new Vector3(3.5f, 0f, 210f), 4) };
        oncoming.connectors = new[] { Crossing(new Vector3(-3.5f, 0f, 210f), new Vector3(-3.5f, 0f, 200f), 5) };
        var junction = new GameObject("Junction");
        junction.transform.SetParent(network.transform, false);
        userLane.trafficLight = right.trafficLight = TrafficLight(junction, 0, new Vector3(3f, 0f, 198f));
        TrafficLight(junction, 1, new Vector3(-8f, 0f, 203f), TSTrafficLight.LightType.Red);
        TrafficLight(junction, 2, new Vector3(8f, 0f, 207f), TSTrafficLight.LightType.Red);
        oncoming.trafficLight = TrafficLight(junction, 3, new Vector3(-3f, 0f, 212f));

        var traffic = ScriptableObject.CreateInstance<TrafficSetting>();
        traffic.totalAmountOfCars = 8;
        traffic.amount = 8;
        // Cars stand on the road and stay while within 500 m of the user, the length of the town.
        traffic.respawnAltitude = 0f;
        traffic.maxDistance = 500f;
        traffic.VehiclesIds.Add(new TrafficSetting.AIVehicleProportion { Id = TrafficVehicleInfo.Id.Focus, Proportion = 100 });
        traffic.EmergencyCars.Add(new TrafficSetting.EmergencyCar { Id = TrafficVehicleInfo.Id.Ambulance });
        traffic.CrossingEntities.Add(CrossingEntity("Pedestrian", TCrossingEntityType.pedestrian, 5f));
        traffic.CrossingEntities.Add(CrossingEntity("Dog", TCrossingEntityType.animal, 10f));
        traffic.CrashPrefab = StoppedVehicle("Accident");
        traffic.BrokenCarPrefab = StoppedVehicle("BrokenCar");
        traffic.ArmyExplosionEntities.Add(RoadsideCharge());
        Resources.Register("Settings/TrafficSetting", traffic);
    }

    /// <summary>
    /// A lane from one end to the other with a point every 2 m.
    /// </summary>
    private static TSLaneInfo Lane(Vector3 from, Vector3 to, TSLaneInfo.VehicleType vehicleType)
    {
        var length = Vector3.Distance(from, to);
        int count = Mathf.RoundToInt(length / 2f) + 1;
        var points = new TSPoints[count];
        for (int i = 0; i < count; i++)
            points[i] = new TSPoints { point = Vector3.Lerp(from, to, i / (float)(count - 1)), distanceToNextPoint = i < count - 1 ? length / (count - 1) : 0f };
        return new TSLaneInfo { points = points, connectors = new TSLaneConnector[0], totalDistance = length, maxSpeed = 50, vehicleType = vehicleType };
    }

    /// <summary>
    /// A straight connector through the junction into the next lane, reserved by its lane's
    /// traffic light.
    /// </summary>
    private static TSLaneConnector Crossing(Vector3 from, Vector3 to, int nextLane)
    {
        var crossing = Lane(from, to, (TSLaneInfo.VehicleType)(-1));
        return new TSLaneConnector { points = crossing.points, nextLane = nextLane, totalDistance = crossing.totalDistance, direction = TSLaneConnector.Direction.Straight, connectorReservedByTrafficLight = true };
    }

    /// <summary>
    /// A traffic light of the junction: its network light, its lamps (red, yellow, green, the
    /// order of the light's states), its barrier and its logic, which runs the cycle from the
    /// light it starts with (the main road's green, the cross street's red).
    /// </summary>
    private static TSTrafficLight TrafficLight(GameObject junction, int id, Vector3 position, TSTrafficLight.LightType start = TSTrafficLight.LightType.Green)
    {
        var light = new GameObject("TrafficLight" + id);
        light.transform.SetParent(junction.transform, false);
        light.transform.position = position;
        var networkLight = light.AddComponent<TSTrafficLight>();
        var halo = new GameObject("Halo");
        halo.transform.SetParent(light.transform, false);
        foreach (var lamp in new[] { "Red", "Yellow", "Green" })
            new GameObject(lamp).transform.SetParent(halo.transform, false);
        var graphic = light.AddComponent<GraphicTrafficLight>();
        graphic._id = id;
        graphic._Halo = halo;
        var barrier = new GameObject("Barrier");
        barrier.transform.SetParent(light.transform, false);
        var logic = light.AddComponent<LogicTrafficLight>();
        logic._id = id;
        logic.tsTrafficLight = networkLight;
        logic.greenLight = halo.transform.Find("Green").gameObject;
        logic.barrier = barrier;
        StartScene.Serialize(logic, "_light", start);
        return networkLight;
    }

    /// <summary>
    /// Someone who crosses the road at a walking (or running) speed.
    /// </summary>
    private static GameObject CrossingEntity(string name, TCrossingEntityType type, float kmhSpeed)
    {
        var entity = NewPrefab(name);
        entity.AddComponent<Rigidbody>().isKinematic = true;
        entity.AddComponent<CapsuleCollider>();
        entity.AddComponent<MultiTag>();
        var movement = entity.AddComponent<CrossingEntityMovement>();
        movement.Type = type;
        movement.kmhSpeed = kmhSpeed;
        return entity;
    }

    /// <summary>
    /// A car left stopped on the road (broken down, or in an accident), as the perception tags it.
    /// </summary>
    private static GameObject StoppedVehicle(string name)
    {
        var vehicle = NewPrefab(name);
        vehicle.layer = LayerMask.NameToLayer("P_Traffic");
        var box = vehicle.AddComponent<BoxCollider>();
        box.center = new Vector3(0f, 0.75f, 0f);
        box.size = new Vector3(2f, 1.5f, 4.5f);
        vehicle.AddComponent<MultiTag>().AddTag(Tags.VehicleStoppedOnRoad);
        return vehicle;
    }

    /// <summary>
    /// A roadside charge by a suspicious vehicle: it blows up when the user's vehicle drives onto
    /// it (its trigger), with its particles and sound, and the charge's mesh goes.
    /// </summary>
    private static GameObject RoadsideCharge()
    {
        var charge = NewPrefab("SuspiciousVehicleCharge");
        var trigger = charge.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(4f, 2f, 6f);
        var explosion = charge.AddComponent<ArmyExplosionEvent>();
        explosion.Event = TArmyExplosionEvents.suspiciousVehicle;
        var particles = new GameObject("Explosion").AddComponent<ParticleSystem>();
        particles.transform.SetParent(charge.transform, false);
        var mesh = new GameObject("SuspiciousVehicle");
        mesh.transform.SetParent(charge.transform, false);
        StartScene.Serialize(explosion, "explosionParticles", particles);
        StartScene.Serialize(explosion, "goBeforeExplosion", mesh);
        StartScene.Serialize(explosion, "explosionAudio", charge.AddComponent<AudioSource>());
        return charge;
    }

    private static GameObject NewPrefab(string name)
    {
        var prefab = new GameObject(name);
        EngineHost.MakeAsset(prefab);
        return prefab;
    }
}
