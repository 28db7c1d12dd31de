// Road traffic: traffic vehicles built from their pieces and set up in the program's container, their lights and the crossing entities.
using System.Reflection;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using Xunit;

/// <summary>
/// Each test starts its own Simulation and advances time only through EngineHost.RunFrames, so
/// frame counts in the assertions are the test's clock. The static
/// CrossingEntityMovement.Autodestroy_time set in one test stays set for the rest of the run.
/// </summary>
public class TrafficTests
{
    /// <summary>An environment that is not ready yet: every call does nothing.</summary>
    public class QuietEnvironment : DispatchProxy
    {
        /// <summary>
        /// Answers every call on the proxied interface with the default of its return type: zero,
        /// false or a zeroed struct for value types, and null for reference types and void. Void is
        /// excluded from the value-type branch so it is never passed to Activator.CreateInstance.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args) =>
            targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? System.Activator.CreateInstance(targetMethod.ReturnType) : null;
    }

    /// <summary>
    /// Assembles the traffic car template on one object: AI, navigator, simple car body, graphics
    /// descriptor and emergency lights controller. The descriptor's chassis MeshRenderer is where
    /// the light values are read back from. The object is made an asset before it is returned, and
    /// the test only ever uses copies made by the container.
    /// </summary>
    private static GameObject TrafficCarPrefab()
    {
        var car = new GameObject("TrafficCar");
        car.AddComponent<Rigidbody>();
        car.AddComponent<JALTALORTrafficAI>();
        car.AddComponent<JALTALORTrafficNavigator>();
        var body = car.AddComponent<JALTALORTrafficSimpleCar>();
        var graphics = car.AddComponent<JALTALORTrafficVehicleGraphicsDescriptor>();
        graphics.ChasisRenderer = car.AddComponent<MeshRenderer>();
        body.GraphicsDescriptor = graphics;
        // The brake light value is written under this shader property name, which is the same name
        // the test passes to Property.
        body.BrakeLights.ShaderPropertyName = "_BrakeLights";
        car.AddComponent<EmergencyCarLightsController>();
        EngineHost.MakeAsset(car);
        return car;
    }

    /// <summary>
    /// Reads one float from the chassis renderer's MaterialPropertyBlock. That block is where the
    /// assertions expect the brake and emergency light values to appear, rather than in the
    /// material.
    /// </summary>
    private static float Property(GameObject car, string name)
    {
        var block = new MaterialPropertyBlock();
        car.GetComponent<JALTALORTrafficVehicleGraphicsDescriptor>().ChasisRenderer.GetPropertyBlock(block);
        return block.GetFloat(name);
    }

    [Fact]
    public void ATrafficCarBrakesWithLightsOnAndAnEmergencyCarFlashes()
    {
        var sim = Simulation.Start();
        // Swaps the environment service for the do-nothing proxy so the car's injected
        // dependencies resolve to an environment that is not ready.
        sim.Container.Rebind<IEnvironmentService>().FromInstance(DispatchProxy.Create<IEnvironmentService, QuietEnvironment>());
        var car = sim.Container.InstantiatePrefab(TrafficCarPrefab());
        // Initialize is called by hand on the instantiated copy before any brake call.
        car.GetComponent<JALTALORTrafficSimpleCar>().Initialize();

        // With an argument of 10 the lights are expected to stay at 0 for the following 50 frames.
        // With 1 they are expected to stay at 0 after 30 frames but read 8 once 50 frames have
        // passed.
        car.GetComponent<JALTALORTrafficSimpleCar>().BrakeLight(10f);
        EngineHost.RunFrames(50);
        Assert.Equal(0f, Property(car, "_BrakeLights"));

        car.GetComponent<JALTALORTrafficSimpleCar>().BrakeLight(1f);
        EngineHost.RunFrames(30);
        Assert.Equal(0f, Property(car, "_BrakeLights"));
        EngineHost.RunFrames(20);
        Assert.Equal(8f, Property(car, "_BrakeLights"));

        // The emergency property is sampled twice, 20 frames apart. Differing values show the
        // lights alternating rather than holding one state.
        var first = Property(car, "_Emergency");
        EngineHost.RunFrames(20);
        Assert.NotEqual(first, Property(car, "_Emergency"));
    }

    [Fact]
    public void ACrossingEntityWalksAtItsSpeedAndGoesBackToThePool()
    {
        var sim = Simulation.Start();
        var prefab = new GameObject("Pedestrian");
        prefab.AddComponent<Rigidbody>();
        // 3.6 km/h is 1 m/s. The assertion below expects z to be 1 after 50 frames, that is, one
        // metre covered in the time of 50 frames.
        prefab.AddComponent<CrossingEntityMovement>().kmhSpeed = 3.6f;
        EngineHost.MakeAsset(prefab);
        var pool = new GameObject("EntitiesPool");
        var entity = sim.Container.InstantiatePrefab(prefab).GetComponent<CrossingEntityMovement>();
        entity.transform.position = Vector3.zero;
        // Autodestroy_time is static, so it applies to every crossing entity. The 850 frames run
        // in total are expected to pass it, since the entity must be back under the pool by the
        // last assertion.
        CrossingEntityMovement.Autodestroy_time = 15f;

        // Active receives the pool object. Being returned to the pool is checked as being parented
        // under this object's transform.
        entity.Active(pool);
        EngineHost.RunFrames(50);
        Assert.Equal(1f, entity.transform.position.z, 2);

        EngineHost.RunFrames(800);
        Assert.Same(pool.transform, entity.transform.parent);
    }

    [Fact]
    public void ATrafficVehicleIsAssembledFromItsPieces()
    {
        var sim = Simulation.Start();
        sim.Container.Rebind<IEnvironmentService>().FromInstance(DispatchProxy.Create<IEnvironmentService, QuietEnvironment>());
        var root = new GameObject("FocusRoot");
        // The wheel arrays on the body and the AI are created with one empty slot each. The
        // factory is expected to fill them from the physics piece.
        var body = root.AddComponent<JALTALORTrafficSimpleCar>();
        body.FrontWheels = new WheelCollider[1];
        body.BackWheels = new WheelCollider[1];
        root.AddComponent<JALTALORTrafficAI>().frontWheels = new Transform[1];
        var physics = new GameObject("FocusPhysics");
        var box = physics.AddComponent<BoxCollider>();
        // The collider's centre z of 0.5 and length 4.6 produce the expected OffsetVehicleToBack:
        // 4.6 / 2 − 0.5 = 1.8.
        box.center = new Vector3(0, 0, 0.5f);
        box.size = new Vector3(2, 1.5f, 4.6f);
        var descriptor = physics.AddComponent<JALTALORTrafficVehiclePhysicsDescriptor>();
        var front = new GameObject("Front").AddComponent<WheelCollider>();
        front.transform.SetParent(physics.transform);
        var back = new GameObject("Back").AddComponent<WheelCollider>();
        back.transform.SetParent(physics.transform);
        // Machines.Set fills the descriptor's non-public wheel lists and collider by field name.
        Machines.Set(descriptor, "_frontWheels", new System.Collections.Generic.List<WheelCollider> { front });
        Machines.Set(descriptor, "_backWheels", new System.Collections.Generic.List<WheelCollider> { back });
        Machines.Set(descriptor, "_collider", box);
        var model = new GameObject("FocusModel3D");
        model.AddComponent<JALTALORTrafficVehicleGraphicsDescriptor>();
        foreach (var prefab in new[] { root, physics, model })
        {
            EngineHost.MakeAsset(prefab);
            // Each piece is registered under its object name after ToBundlePrefabString converts
            // it. These object names are also the entityName values in the piece collection below.
            Resources.Register(prefab.name.ToBundlePrefabString(), prefab);
        }
        var factory = sim.Container.InstantiateComponentOnNewGameObject<VehicleFactory.TrafficVehicleFactoryService>();
        // Only Focus gets pieces. The later Bus request is therefore expected to log "no pieces
        // for traffic vehicle Bus" and hand nothing to the callback, which is why Assert.Single
        // later sees just one vehicle.
        factory.Vehicles.Add(new VehicleFactory.TrafficVehiclePieceCollection
        {
            id = VehicleFactory.TrafficVehicleInfo.Id.Focus,
            rootPrefab = new VehicleFactory.VehiclePiece { name = "root", entityName = "FocusRoot" },
            physicsPrefab = new VehicleFactory.VehiclePiece { name = "physics", entityName = "FocusPhysics" },
            model3DPrefab = new VehicleFactory.VehiclePiece { name = "model3D", entityName = "FocusModel3D" },
        });

        var built = new System.Collections.Generic.List<GameObject>();
        // Create hands each finished vehicle to the callback. The checks run only after five
        // frames have passed.
        factory.Create(VehicleFactory.TrafficVehicleInfo.Id.Focus, built.Add);
        factory.Create(VehicleFactory.TrafficVehicleInfo.Id.Bus, built.Add);
        EngineHost.RunFrames(5);

        var car = Assert.Single(built).GetComponent<JALTALORTrafficSimpleCar>();
        var carPhysics = car.GetComponentInChildren<JALTALORTrafficVehiclePhysicsDescriptor>();
        // The physics and model pieces are expected as direct children of the root piece. Their
        // wheel colliders are expected to be shared by the car's arrays and by the AI's front
        // wheel transforms.
        Assert.Same(car.transform, carPhysics.transform.parent);
        Assert.Same(car.transform, car.GetComponentInChildren<JALTALORTrafficVehicleGraphicsDescriptor>().transform.parent);
        Assert.Same(carPhysics.FrontWheels[0], car.FrontWheels[0]);
        Assert.Same(carPhysics.BackWheels[0], car.BackWheels[0]);
        Assert.Same(carPhysics.FrontWheels[0].transform, car.GetComponent<JALTALORTrafficAI>().frontWheels[0]);
        Assert.Equal(1.8f, car.OffsetVehicleToBack, 3);
        // Assembling this vehicle is also expected to write a log line ending with the message
        // shown.
        Assert.Contains(sim.Log, line => line.EndsWith("Vehiculo configuración antigua"));
        Assert.Contains(sim.Log, line => line.Contains("no pieces for traffic vehicle Bus"));
    }

    [Fact]
    public void ASuddenBrakeTriggerStopsTheCarOnItsPointForItsTime()
    {
        Simulation.Start();
        var manager = new GameObject("TrafficNetwork").AddComponent<TSMainManager>();
        var car = new GameObject("Car");
        var ai = car.AddComponent<JALTALORTrafficAI>();
        var navigator = car.AddComponent<JALTALORTrafficNavigator>();
        car.AddComponent<JALTALORTrafficSimpleCar>();
        var point = new TSPoints();
        // The lane's second point, index 1, is the one the trigger's startingPoint refers to.
        manager.lanes = new[] { new TSLaneInfo { points = new[] { new TSPoints(), point } } };
        var triggerObject = new GameObject("SuddenBrake");
        // The object is inactive while the trigger is added and configured. Unity runs the
        // component's startup only on activation, so it runs after stopTime and the point index
        // are set.
        triggerObject.SetActive(false);
        var trigger = triggerObject.AddComponent<TSEventTriggerSuddenBrake>();
        trigger.stopTime = 1f;
        trigger.startingPoint.point = 1;
        triggerObject.SetActive(true);

        // SendMessage calls OnTriggerEnter with no collider argument. The AI stays enabled until a
        // car reserves the watched point.
        triggerObject.SendMessage("OnTriggerEnter");
        EngineHost.RunFrames(5);
        Assert.True(ai.enabled);
        // Once this AI reserves the point, the AI and the navigator are both expected off within
        // two frames. With stopTime 1 they are expected back on after 50 more frames, and the
        // trigger then holds no AI.
        point.carwhoReserved = ai;
        EngineHost.RunFrames(2);
        Assert.False(ai.enabled);
        Assert.False(navigator.enabled);
        EngineHost.RunFrames(50);
        Assert.True(ai.enabled);
        Assert.True(navigator.enabled);
        Assert.Null(trigger.tAI);
    }
}
