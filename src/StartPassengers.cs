using System.Linq;
using Assets.platform.installers;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.Passengers;
using UnityEngine;
using Zenject;

/// <summary>
/// A bus scene's passengers, built in code when the exercise's vehicle is a bus (as the bus
/// products' scenes would hold them): two stops by the circuit's road (each with two places where
/// passengers wait and two where they get off, its area's corner and the way it faces), the
/// passenger models and the passenger logic that the passenger factory loads, and the passengers
/// installer.
/// </summary>
public static class StartPassengers
{
    public static readonly string[] Models = { "PassengerWoman", "PassengerMan", "PassengerGirl", "PassengerBoy" };

    /// <summary>
    /// Where the stops are along the road (z), and the margin of their areas around the bus.
    /// </summary>
    public static readonly float[] BusStops = { 80f, 220f };
    public static readonly Vector3 AreaMargin = new Vector3(2f, 0.5f, 10f);

    public static void AddToScene(GameObject scene, SceneContext sceneContext)
    {
        var order = ServicesInitializationList.SceneInitializationOrder;
        order.Remove(typeof(IPassengerFactoryService));
        if (!ExerciseVehicleIsBus()) return;
        // The passenger factory loads its models before the other scene services start, so the
        // rest of the scene (the vehicle, its sounds) comes up together as without passengers.
        order.Insert(0, typeof(IPassengerFactoryService));
        for (int i = 0; i < BusStops.Length; i++) AddBusStop("BusStop" + (i + 1), BusStops[i]);
        var installer = scene.AddComponent<PassengersInstaller>();
        StartScene.Serialize(installer, "_passengerFactoryServicePrefab", PassengerFactoryPrefab());
        sceneContext.Installers.Add(installer);
    }

    private static bool ExerciseVehicleIsBus()
    {
        if (ProjectContext.Instance == null) return false;
        var project = ProjectContext.Instance.Container;
        if (!project.Resolve<IContextService>().OriginalExerciseParameteres.TryGetValue("VEHICLE_TYPE", out string key))
            project.Resolve<IConfiguration>().TryGetValue("VEHICLE_TYPE", out key);
        var database = Resources.Load<VehicleDatabase.DataModel.DataModelManager>("VehicleDatabase");
        return database != null && database.userData.userVehicles.Any(vehicle => vehicle.key == key && vehicle.isBus);
    }

    /// <summary>
    /// A stop on the right of the road facing along it: its area (the collider that the bus
    /// stops manager sizes to the bus, from its front right corner backwards) round the lane at
    /// z, its places on the pavement beside it.
    /// </summary>
    private static void AddBusStop(string name, float z)
    {
        var busStop = new GameObject(name).AddComponent<BusStopPassengersDescriptor>();
        busStop.transform.position = new Vector3(0f, 0f, z);
        busStop.marginBusStopArea = AreaMargin;
        var area = Child(busStop.transform, "Area", Vector3.zero);
        // The bus's body is 1.8 m wide and 4.5 m long; its area, with the margin, is centred on the lane.
        busStop.busStopCollider = Child(area, "AreaCollider", new Vector3((1.8f + AreaMargin.x) / 2f, 0f, (4.5f + AreaMargin.z) / 2f));
        busStop.Direction = Child(busStop.transform, "Direction", Vector3.zero);
        for (int i = 0; i < 2; i++)
        {
            busStop.boardPassengers.Add(Child(busStop.transform, "Waiting" + (i + 1), new Vector3(4f, 0f, i * 2f)).gameObject.AddComponent<PlaceDescriptor>());
            busStop.unboardPassengers.Add(Child(busStop.transform, "GetOff" + (i + 1), new Vector3(4f, 0f, -3f - i * 2f)).gameObject.AddComponent<PlaceDescriptor>());
        }
    }

    private static Transform Child(Transform parent, string name, Vector3 position)
    {
        var child = new GameObject(name).transform;
        child.SetParent(parent, false);
        child.localPosition = position;
        return child;
    }

    /// <summary>
    /// The passenger factory service's prefab: the passenger logic for those who move (its FSM
    /// is not in the tree), and the models it loads as entities, each a passenger's prefab.
    /// </summary>
    private static GameObject PassengerFactoryPrefab()
    {
        foreach (var model in Models)
        {
            var prefab = new GameObject(model);
            prefab.AddComponent<Animator>();
            prefab.AddComponent<PassengerDescriptor>();
            EngineHost.MakeAsset(prefab);
            Resources.Register(model.ToBundlePrefabString(), prefab);
        }
        var logic = new GameObject("PassengerLogic");
        var passenger = logic.AddComponent<Passenger>();
        logic.AddComponent<PassengerAnimationController>();
        EngineHost.MakeAsset(logic);
        var factory = new GameObject("PassengerFactoryService").AddComponent<PassengerFactoryService>();
        StartScene.Serialize(factory, "commonLogic", passenger);
        StartScene.Serialize(factory, "handicappedLogic", passenger);
        factory._passengerNames = Models.ToList();
        EngineHost.MakeAsset(factory.gameObject);
        return factory.gameObject;
    }
}
