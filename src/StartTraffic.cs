using Assets.platform.installers;
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using Zenject;

/// <summary>
/// The road traffic of the start scene. A scene that holds a traffic network gets the traffic
/// installer with what its prefab would hold: the traffic service, the traffic vehicle factory
/// with a plain car's pieces, the user vehicle's encapsulating collider and the player finder.
/// Any other scene gets the fake traffic.
/// </summary>
public static class StartTraffic
{
    public static MonoInstaller AddTrafficInstaller(GameObject scene)
    {
        var order = ServicesInitializationList.SceneInitializationOrder;
        order.Remove(typeof(IVehicleService));
        order.Remove(typeof(ITrafficService));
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
        var box = physics.AddComponent<BoxCollider>();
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
        foreach (var piece in new[] { root, physics, model })
            Resources.Register(piece.name.ToBundlePrefabString(), piece);

        return new TrafficVehiclePieceCollection
        {
            id = id,
            rootPrefab = new VehiclePiece { name = "root", entityName = root.name },
            physicsPrefab = new VehiclePiece { name = "physics", entityName = physics.name },
            model3DPrefab = new VehiclePiece { name = "model3D", entityName = model.name },
        };
    }

    private static GameObject NewPrefab(string name)
    {
        var prefab = new GameObject(name);
        EngineHost.MakeAsset(prefab);
        return prefab;
    }
}
