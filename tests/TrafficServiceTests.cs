/*
 * These tests start the program on a small town built before the scene context runs and check the
 * traffic service against it. StartInTown puts a traffic manager with two parallel lanes into the
 * scene and registers a traffic setting as a resource. In the hook that runs while the scene
 * installs, it inserts a Town scenario parameter, validates the exercise parameters and then calls
 * the test's own hook. The tests then run frames and read back the road speed action's output, the
 * pool of cars and where they stand, the lane found for the user vehicle, and how traffic
 * intensity sets the number of cars.
 */
using System.Linq;
using System.Reflection;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using Xunit;

public class TrafficServiceTests
{
    /// <summary>
    /// A town whose traffic network has two parallel lanes of 120 m, 2 m between points, and
    /// the exercise that runs in it (traffic, lanes, crossing entities as given).
    /// </summary>
    private static Simulation StartInTown(int cars = 6, string hasTraffic = "1", System.Action orchestratorFsm = null, string intensity = null)
    {
        return Simulation.Start(() =>
        {
            var manager = new GameObject("TrafficNetwork").AddComponent<TSMainManager>();
            // Lane 0 at x 0 and lane 1 at x 3.5 link to each other. -1 marks a side with no
            // neighbor.
            manager.lanes = new[] { Lane(0f, 1), Lane(3.5f, 0) };
            manager.lanes[0].laneLinkLeft = -1;
            manager.lanes[1].laneLinkRight = -1;
            manager.lanes[1].laneLinkLeft = 0;
            var traffic = ScriptableObject.CreateInstance<TrafficSetting>();
            // The pool size and the number of driving cars both start at the given count.
            traffic.totalAmountOfCars = cars;
            traffic.amount = cars;
            // With a zero radius, cars may be placed right beside the user vehicle.
            traffic.initialNotSpawningRadius = 0f;
            traffic.VehiclesIds.Add(new TrafficSetting.AIVehicleProportion { Id = VehicleFactory.TrafficVehicleInfo.Id.Focus, Proportion = 100 });
            // The setting is registered before the start so the traffic service finds it when it
            // loads.
            Resources.Register("Settings/TrafficSetting", traffic);
            Zenject.SceneContext.ExtraBindingsInstallMethod = container =>
            {
                var scenario = new ParamDefinition { Id = "SCENARIO" };
                scenario.Values.Add(new ExerciseParamValue { Value = "Town", HasTraffic = hasTraffic, HasTrafficLanes = "1", HasCrossingEntities = "0" });
                // The Town scenario is put at the front of the simulation's parameter definitions.
                JALTALORMonoInstaller.Configuration.OriginalSimParametersDB.Params.Insert(0, scenario);
                var parameters = new System.Collections.Generic.Dictionary<string, string> { ["SCENARIO"] = "Town" };
                if (intensity != null) parameters["TRAFFIC_INTENSITY"] = intensity;
                // Validation selects the Town scenario, and also the intensity when one is given.
                container.Resolve<IContextService>().ValidateParameters(parameters);
                // The test's own hook runs last, after the parameters are set.
                orchestratorFsm?.Invoke();
            };
        });
    }

    private static TSLaneInfo Lane(float x, int right)
    {
        var lane = new TSLaneInfo { laneLinkRight = right, maxSpeed = 50, totalDistance = 120f, connectors = new TSLaneConnector[0] };
        // This makes 61 points from z 0 to 120, 2 m apart, all at the lane's x.
        lane.points = Enumerable.Range(0, 61).Select(i => new TSPoints { point = new Vector3(x, 0, i * 2f), distanceToNextPoint = 2f }).ToArray();
        return lane;
    }

    [Fact]
    public void RoadSpeedActionGivesTheUserLaneLimitAndNoLimitPastTheLastLane()
    {
        var sim = StartInTown(orchestratorFsm: () =>
        {
            var prefab = Resources.Load<PlayMakerFSM>("OrchestratorFsm").Fsm;
            // The action is wired into the orchestrator's prefab before it is instantiated. It
            // gets a float variable, a state holding the action, and a global transition so the
            // RoadSpeed event enters that state from any state.
            prefab.Variables.Add<HutongGames.PlayMaker.FsmFloat>("roadSpeed");
            prefab.AddState("RoadSpeed").Actions.Add(new TellaDor.PlayMaker.Actions.GetRoadSpeed { modifier = 10f, maxRoadSpeed = new HutongGames.PlayMaker.FsmFloat { Name = "roadSpeed" } });
            prefab.GlobalTransitions.Add(new HutongGames.PlayMaker.FsmTransition { EventName = "RoadSpeed", ToState = "RoadSpeed" });
        });
        UnityEngine.EngineHost.RunFrames(10);
        var fsm = GameObject.Find("OrchestratorFsm(Clone)").GetComponent<PlayMakerFSM>();
        var lane = Object.FindObjectOfType<TSMainManager>().lanes[0];
        lane.localizedMaxSpeed = 50;
        lane.vehicleType = TSLaneInfo.VehicleType.Light; // a lane that buses may not take
        var finder = ((TrafficService)sim.Resolve<ITrafficService>()).PlayerFinder;

        finder.laneFound = 0;
        fsm.SendEvent("RoadSpeed");
        // With lane 0 at 50 and a modifier of 10, the action stores 60.
        Assert.Equal(60f, ((HutongGames.PlayMaker.FsmFloat)fsm.Fsm.Variables.Find("roadSpeed")).Value);
        finder.laneFound = 2; // the lane count: one past the last lane
        fsm.SendEvent("RoadSpeed");
        // Past the last lane the action stores no limit at all.
        Assert.Equal(float.PositiveInfinity, ((HutongGames.PlayMaker.FsmFloat)fsm.Fsm.Variables.Find("roadSpeed")).Value);
    }

    [Fact]
    public void TrafficCarsArePooledAndPlacedOnTheLanesAroundTheUserVehicle()
    {
        var sim = StartInTown();
        UnityEngine.EngineHost.RunFrames(10);

        var service = (TrafficService)sim.Resolve<ITrafficService>();
        Assert.True(service.IsServiceReady);
        Assert.NotNull(GameObject.Find("TrafficCarsContainer"));
        var cars = service.TrafficSpawner.TrafficCars;
        // The pool holds all six cars, and the active ones stand at one of the two lanes' x.
        Assert.Equal(6, cars.Length);
        var driving = cars.Where(car => car.gameObject.activeSelf).ToArray();
        Assert.NotEmpty(driving);
        Assert.All(driving, car => Assert.Contains(car.transform.position.x, new[] { 0f, 3.5f }));
        // Idle pooled cars wait at 5000 on every axis.
        Assert.All(cars.Except(driving), car => Assert.Equal(new Vector3(5000, 5000, 5000), car.transform.position));

        LaneInfo reached = null;
        service.NewNodeReached += lane => reached = new LaneInfo(lane);
        var vehicle = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Dynamics.VehicleTransform.Transform;
        // On lane 1's x, z 30.5 is nearest the point at z 30, which is point 15 at 2 m spacing.
        vehicle.position = new Vector3(3.5f, 0f, 30.5f);
        UnityEngine.EngineHost.RunFrames(2);

        Assert.Equal(1, service.PlayerFinder.laneFound);
        Assert.Equal(15, service.PlayerFinder.pointFound);
        Assert.Equal(1, reached.Id);
        // The points grow in z, so the lane's direction is forward.
        Assert.Equal(Vector3.forward, reached.LaneDirection);
    }

    [Fact]
    public void ALongCarPlacedAfterAShortOneHoldsTheLanePointsUnderItsWholeBody()
    {
        // The hook runs as the scene installs, once the start has registered the cars' pieces:
        // the second of the two cars is a CRV stretched to 20 m.
        var sim = StartInTown(cars: 2, orchestratorFsm: () =>
        {
            var traffic = Resources.Load<TrafficSetting>("Settings/TrafficSetting");
            // Each kind now gets half, so of the two cars one is a Focus and one a CRV.
            traffic.VehiclesIds[0].Proportion = 50;
            traffic.VehiclesIds.Add(new TrafficSetting.AIVehicleProportion { Id = VehicleFactory.TrafficVehicleInfo.Id.CRV, Proportion = 50 });
            Resources.Load<GameObject>("CRVPhysics".ToBundlePrefabString()).GetComponent<BoxCollider>().size = new Vector3(2f, 3f, 20f);
        });
        var service = (TrafficService)sim.Resolve<ITrafficService>();
        var longCar = service.TrafficSpawner.TrafficCars.Single(car => car.carDepth == 20f);
        Assert.True(longCar.gameObject.activeSelf);
        // Every point on lane 0 within half the car's 20 m of its center must be reserved by it.
        var under = service.TrafficSpawner.manager.lanes[0].points.Where(p => Mathf.Abs(p.point.z - longCar.transform.position.z) <= 10f).ToArray();
        Assert.All(under, p => Assert.Same(longCar, p.carwhoReserved));
    }

    [Fact]
    public void TheExercisesTrafficIntensityDrivesThatShareOfTheCars()
    {
        var sim = StartInTown(intensity: "0.5");
        UnityEngine.EngineHost.RunFrames(10);
        // Half of the six cars drive.
        Assert.Equal(3, ((TrafficService)sim.Resolve<ITrafficService>()).TrafficSpawner.Amount);
    }

    [Fact]
    public void AScenarioWithoutTrafficGetsNoCarsAndALockedIntensityIsRefused()
    {
        var sim = StartInTown(hasTraffic: "0");
        UnityEngine.EngineHost.RunFrames(5);

        var service = (TrafficService)sim.Resolve<ITrafficService>();
        Assert.True(service.IsServiceReady);
        // Without traffic the cars' container is never made.
        Assert.Null(GameObject.Find("TrafficCarsContainer"));
        service.TrafficIntensity = 0.5f;
        Assert.Equal(0, service.TrafficSpawner.Amount);
        // The intensity is still stored in the modified parameters, written with two decimals.
        Assert.Equal("0.50", sim.Resolve<IContextService>().ModifiedExerciseParameteres["TRAFFIC_INTENSITY"]);

        service.TrafficIntensityLocked = true;
        service.TrafficIntensity = 1f;
        // Once the intensity is locked, a change is refused with a network error and the stored
        // value stays.
        Assert.Contains("Network error TRAFFIC", sim.Log);
        Assert.Equal("0.50", sim.Resolve<IContextService>().ModifiedExerciseParameteres["TRAFFIC_INTENSITY"]);
    }
}
