// The user's vehicle: spawned from its pieces when the scene initializes, fed by the driver's input, its values carried by the data bus.
using Rewired;
using TellaDor.Services;
using TellaDor.Vehicles;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Input;
using VehiclePhysics;
using Xunit;

public class VehicleTests
{
    [Fact]
    public void TheUserVehicleIsAssembledFromItsPiecesAndDrivenByTheInput()
    {
        var sim = Simulation.Start();
        // The service must report ready after these three frames.
        EngineHost.RunFrames(3);
        var vehicleService = sim.Resolve<IVehicleService>();
        Assert.True(vehicleService.IsServiceReady);

        // The cast throws unless the main vehicle is a BaseUserVehicle, and its id is expected to
        // be 1.
        var root = (BaseUserVehicle)vehicleService.MainVehicle;
        Assert.Equal(1, root.Id);
        var vehicle = Assert.IsType<Vehicle>(root.Dynamics);
        var controller = Assert.IsType<VPVehicleController>(vehicle.VehicleBase);
        // The expected hierarchy runs from the root, to the controller's object as its child, to
        // the 3D model under the controller.
        Assert.Same(root.transform, controller.transform.parent);
        Assert.Same(controller.transform, root.Model3D.transform.parent);
        Assert.NotNull(root.GetComponentInVehicle<VPPIntegration>());
        // NameToLayer returns -1 for an unknown layer name, so a missing P_UserVehicle layer fails
        // this check.
        Assert.Equal(LayerMask.NameToLayer("P_UserVehicle"), controller.GetComponent<BoxCollider>().gameObject.layer);
        Assert.NotNull(vehicle.GetInteriorComponent<IVehicleBrakes>());
        Assert.True(root.GetComponent<MotorVehicleInput>().enabled);

        var dataBus = sim.Resolve<IDataBusService>();
        // Before driving starts, 30 frames of input on axis 26 must leave the velocity at 0, the
        // key at -1 and the engine off.
        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(30);
        Assert.Equal(0f, dataBus.Read<float>(DataBusKey.Velocity));
        Assert.Equal(-1, dataBus.Read<int>(DataBusKey.IgnitionKey));
        Assert.False(dataBus.Read<bool>(DataBusKey.EngineRunning));

        ReInput.SetAxis(26, 0f);
        // StartDriving must set the key to 0 and start the engine with no extra frames run.
        sim.StartDriving();
        Assert.Equal(0, dataBus.Read<int>(DataBusKey.IgnitionKey));
        Assert.True(dataBus.Read<bool>(DataBusKey.EngineRunning));
        ReInput.SetAxis(26, 1f);
        ReInput.SetAxis(28, -0.5f);
        EngineHost.RunFrames(30);
        // Input channel values are the axis value scaled by 10000, so an axis at 1 gives 10000
        // throttle and an axis at -0.5 gives -5000 steer.
        Assert.Equal(10000, controller.data.Get(Channel.Input, InputData.Throttle));
        Assert.Equal(-5000, controller.data.Get(Channel.Input, InputData.Steer));
        float velocity = dataBus.Read<float>(DataBusKey.Velocity);
        Assert.True(velocity > 0f);
        // The bus velocity must equal the vehicle's km/h reading exactly, not only approximately.
        Assert.Equal(vehicle.SpeedInKilometersPerHour(), velocity);
        // The body must have moved toward positive z and, with the negative steer, toward negative
        // x.
        Assert.True(controller.transform.position.z > 0f);
        Assert.True(controller.transform.position.x < 0f);
        // After 30 frames of driving, the fill rate must have fallen below 1.
        Assert.True(dataBus.Read<float>(DataBusKey.FillRate) < 1f);

        ReInput.SetAxis(26, 0f);
        ReInput.SetAxis(0, 1f);
        EngineHost.RunFrames(60);
        // Holding axis 0 for 60 frames must give a brake input of 10000 and bring the bus velocity
        // back to exactly 0.
        Assert.Equal(10000, controller.data.Get(Channel.Input, InputData.Brake));
        Assert.Equal(0f, dataBus.Read<float>(DataBusKey.Velocity));

        CollisionData collision = null;
        // The handler is subscribed before the message is sent, so it captures the data raised by
        // OnCollisionEnter.
        vehicle.VehicleRigidbody.OnVehicleCollision += data => collision = data;
        var wall = new GameObject("Wall").AddComponent<BoxCollider>();
        controller.SendMessage("OnCollisionEnter", new Collision(wall, Vector3.back, Vector3.zero));
        Assert.Same(wall, collision.LastContactedCollider);
    }

    [Fact]
    public void TheUserVehiclesPaintShowsItsColourMask()
    {
        var sim = Simulation.Start();
        EngineHost.RunFrames(3);
        var body = sim.Resolve<IVehicleService>().MainVehicle.GetComponentInVehicle<TellaDor.Graphics.MaterialCreator>().GetComponent<Renderer>();

        Assert.True(body.sharedMaterials[0].IsKeywordEnabled("COLOR_MASK"));
    }
}

public class DataBusTests
{
    [Fact]
    public void TheBasicDashboardShowsTheBusValues()
    {
        var sim = Simulation.Start();
        // GameObject.Find returns null when no BasicDashboard exists, and the GetComponent call
        // then throws.
        var dashboard = GameObject.Find("BasicDashboard").GetComponent<BasicDatabusReader>();
        EngineHost.RunFrames(2);
        Assert.Equal("Gear Neutral", dashboard.gear.text);
        sim.StartDriving();
        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(20);
        ReInput.SetAxis(26, 0f);
        EngineHost.RunFrames(3);
        var dataBus = sim.Resolve<IDataBusService>();
        Assert.IsType<LiveDataBusService>(dataBus);
        float velocity = dataBus.Read<float>(DataBusKey.Velocity);
        // The text has the form "Velocity <number> Km/h", and its second word is parsed. For
        // example, a bus value of 12.34 accepts any shown value from 12.24 to 12.44.
        Assert.InRange(float.Parse(dashboard.velocity.text.Split(' ')[1]), velocity - 0.1f, velocity + 0.1f);
        Assert.NotEqual("Velocity 0.00 Km/h", dashboard.velocity.text);
        // Gear 1 must be shown as "Gear Direct", and gear -1 further down as "Gear Rear".
        Assert.Equal(1, dataBus.Read<int>(DataBusKey.Gear));
        Assert.Equal("Gear Direct", dashboard.gear.text);

        ReInput.SetAxis(0, 1f);
        EngineHost.RunFrames(60);
        // The vehicle is braked for 60 frames before button 441 is held.
        ReInput.SetButton(441, true);
        EngineHost.RunFrames(3);
        Assert.Equal(-1, dataBus.Read<int>(DataBusKey.Gear));
        Assert.Equal("Gear Rear", dashboard.gear.text);
    }
}

public class DataBusModeTests
{
    [Fact]
    public void ReplayUsesRecordedDataWhoseChangesReachOnlyChangeSubscribersOnce()
    {
        var sim = Simulation.Start(("Configuration_SimulatorMode", "Replay"));
        // Replay mode must produce a ReplayDataBusService, and the cast throws otherwise.
        var dataBus = Assert.IsType<ReplayDataBusService>(sim.Resolve<IDataBusService>());
        int changes = 0, writes = 0;
        dataBus.SubscribeOnChangeValue(DataBusKey.BeamLights, data => changes++);
        dataBus.SubscribeOnWriteValue(DataBusKey.BeamLights, data => writes++);
        // Nothing has been written yet, so TryRead fails.
        Assert.False(dataBus.TryRead(DataBusKey.BeamLights, out DataBusObject _));

        // Writing the same value twice runs the change subscribers once (on the first write) and
        // the write subscribers twice, which gives (1, 2).
        dataBus.Write(DataBusKey.BeamLights, true);
        dataBus.Write(DataBusKey.BeamLights, true);
        Assert.Equal((1, 2), (changes, writes));
        Assert.True(dataBus.Read<bool>(DataBusKey.BeamLights));
        // A bool was written, so a typed TryRead as float fails.
        Assert.False(dataBus.TryRead(DataBusKey.BeamLights, out float _));
    }
}

public class SpawnTests
{
    [Fact]
    public void TheVehicleSpawnsAtTheExerciseSpawnPointAndTheCircuitMapKeyMovesItToTheNext()
    {
        var sim = Simulation.Start();
        var vehicleService = sim.Resolve<IVehicleService>();
        var context = sim.Resolve<IContextService>();
        var spawns = 0;
        vehicleService.OnCompletedSpawn += () => spawns++;
        var body = vehicleService.MainVehicle.Dynamics.VehicleBase.transform;
        // At start the body must be at the origin and the spawn point must be "1".
        Assert.Equal(Vector3.zero, body.position);
        Assert.Equal("1", context.ModifiedExerciseParameteres["SPAWN_POINT"]);

        ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(20);
        ReInput.SetAxis(26, 0f);
        // CIRCUIT_MAP is held for one frame and released for one. This must cause one spawn, move
        // the spawn point to "2", place the body at (200, 0, 50) and zero the velocity left by the
        // earlier throttle.
        ReInput.SetButton(InputActionID.CIRCUIT_MAP, true);
        EngineHost.RunFrame();
        ReInput.SetButton(InputActionID.CIRCUIT_MAP, false);
        EngineHost.RunFrame();
        Assert.Equal(1, spawns);
        Assert.Equal("2", context.ModifiedExerciseParameteres["SPAWN_POINT"]);
        Assert.Equal(new Vector3(200f, 0f, 50f), body.position);
        Assert.Equal(0f, sim.Resolve<IDataBusService>().Read<float>(DataBusKey.Velocity));
        Assert.DoesNotContain(sim.Log, line => line.StartsWith("No spawnpoint for"));
    }

    [Fact]
    public void AVehicleNoSpawnPointAllowsSpawnsAtTheFirstPoint()
    {
        var sim = Simulation.Start(("VEHICLE_TYPE", "Excavator"));
        // Asking for point 2 with an Excavator must log the random-spawning message and leave the
        // body at the origin.
        sim.Resolve<IVehicleSpawnerService>().RequestSpawnAt(2);
        Assert.Contains("No spawnpoint for: Excavator PI: False Student: True. Random Spawning", sim.Log);
        Assert.Equal(Vector3.zero, sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleBase.transform.position);
    }

    [Fact]
    public void AVehicleTypeThatTheDatabaseDoesNotListFailsTheVehicleServiceAndTheLoad()
    {
        var sim = Simulation.Start(("VEHICLE_TYPE", "Tank"));
        Assert.Contains("TellaDor.Services.OrchestratorFromList No vehicle [Tank] in the vehicle database", sim.Log);
        // An unlisted type must leave the orchestrator not ready and the main vehicle null.
        Assert.False(sim.Resolve<IOrchestrator>().OrchestratorReady);
        Assert.Null(sim.Resolve<IVehicleService>().MainVehicle);
    }

    [Fact]
    public void TheInstructorsUserSpawnMovesTheStudentsVehicleButNotAPlainSpawnResponse()
    {
        var sim = Simulation.Start();
        var network = sim.Resolve<INetworkService>();
        // A connection is set before the messages are sent over it.
        network.Connection = new UnityEngine.Networking.NetworkConnection();
        var messages = sim.Resolve<INetworkMessageService>();
        var body = sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleBase.transform;
        var pose = new TellaDor.Services.Network.Messages.PISpawnPositionNetMessage(new Vector3(5f, 1f, -7f), Quaternion.Euler(0f, 45f, 0f));

        // A PI_SPAWNRESPONSE must not move the body. Only PI_USERSPAWNRESPONSE applies the pose's
        // position and its 45-degree yaw.
        messages.ServerSendMessageToClient(network.Connection, NetMessageType.PI_SPAWNRESPONSE, pose);
        Assert.Equal(Vector3.zero, body.position);

        messages.ServerSendMessageToClient(network.Connection, NetMessageType.PI_USERSPAWNRESPONSE, pose);
        Assert.Equal(new Vector3(5f, 1f, -7f), body.position);
        Assert.Equal(Quaternion.Euler(0f, 45f, 0f), body.rotation);
    }

    [Fact]
    public void EnteringARestrictedAreaShowsThePopupAndRespawnsAtTheNearestPoint()
    {
        var sim = Simulation.Start();
        var body = sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleBase.transform;
        var context = sim.Resolve<IContextService>();
        // At z 470 no popup appears. At z 477 the popup must show with closeAt 4, and the body
        // must be moved to (200, 0, 50) with the spawn point set to "2".
        body.position = new Vector3(10f, 0f, 470f);
        EngineHost.RunFrame();
        Assert.Null(((TellaDor.HUD.TellaDorGUIService)sim.Resolve<IGUIService>()).LastPopup);

        body.position = new Vector3(10f, 0f, 477f);
        EngineHost.RunFrame();
        var popup = ((TellaDor.HUD.TellaDorGUIService)sim.Resolve<IGUIService>()).LastPopup;
        Assert.Equal("Locution_0074", popup.title);
        Assert.Equal("Locution_1572", popup.message);
        Assert.Equal(4f, popup.closeAt);
        Assert.Equal(new Vector3(200f, 0f, 50f), body.position);
        Assert.Equal("2", context.ModifiedExerciseParameteres["SPAWN_POINT"]);
    }
}

public class VehicleFactoryTests
{
    [Fact]
    public void AFactoryIsReadyOnceAllItsPiecesAreInAndANonePieceGivesNothing()
    {
        var sim = Simulation.Start();
        // Both prefabs are registered under their entity names before the factory is set up.
        Resources.Register("TrailerRoot.prefab", new GameObject("TrailerRoot"));
        var joint = new GameObject("TrailerJoint");
        joint.AddComponent<JointDescriptor>();
        Resources.Register("TrailerJoint.prefab", joint);
        var pieces = new VehicleFactory.TrailerPieceCollection
        {
            id = 7,
            rootPrefab = new VehicleFactory.VehiclePiece { name = "root", entityName = "TrailerRoot" },
            frontJointPrefab = new VehicleFactory.VehiclePiece { name = "frontJoint", entityName = "TrailerJoint" },
            lightsPrefab = new VehicleFactory.VehiclePiece { name = "lights", instantiateFrom = VehicleFactory.VehiclePiece.InstantiateFrom.None }
        };
        var factory = new VehicleFactory.TrailerFactory(pieces, new VehicleFactory.ParsedSettings(), new SerializedSettings(), sim.Container);
        var loaded = 0;
        factory.Setup(sim.Resolve<IGameObjectCreationService>(), () => loaded++);
        // Setup does not finish at once. The factory is only ready after two frames, and by then
        // the callback has run exactly once.
        Assert.False(factory.IsReady());

        EngineHost.RunFrames(2);
        Assert.Equal(1, loaded);
        Assert.True(factory.IsReady());
        Assert.Equal(7, factory.Id);
        Assert.Null(factory.InstantiateLights());
        // Each call must create a new instance instead of reusing the last one.
        Assert.NotSame(factory.InstantiateFrontJoint(), factory.InstantiateFrontJoint());
        Assert.NotNull(factory.InstantiateByPieceName<JointDescriptor>("frontJoint"));
    }
}

public class ConfigurableInputTests
{
    [Fact]
    public void AConfigurableInputRunsTheModulesOfItsList()
    {
        var sim = Simulation.Start();
        var userVehicle = sim.Resolve<IVehicleService>().MainVehicle;
        var host = ((BaseUserVehicle)userVehicle).gameObject.AddComponent<ConfigurableInput>();
        // The private inputModules field is set by reflection before injection and SetUserVehicle.
        // If that field is renamed, GetField returns null and the call throws.
        typeof(ConfigurableInput).GetField("inputModules", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
            .SetValue(host, new BaseInputModule[] { new AxisInput { inputActionId = 27, axisId = InputData.Clutch } });
        sim.Container.InjectGameObject(host.gameObject);
        host.SetUserVehicle(userVehicle);

        // An axis value of 0.25 reaches the clutch as 2500, on the same 10000 scale as the
        // throttle.
        ReInput.SetAxis(27, 0.25f);
        EngineHost.RunFrames(3);
        Assert.Equal(2500, userVehicle.Dynamics.VehicleBase.data.Get(Channel.Input, InputData.Clutch));
    }
}
