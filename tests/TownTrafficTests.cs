// The traffic of an exercise whose scenario has it, as the start builds it (the town's lanes, lights, cars, crossing entities, hazards and roadside charges).
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using VehicleDynamics;
using Xunit;

public class TownTrafficTests
{
    /// <summary>
    /// Every test in this class starts in the TownTraffic exercise, with any extra key/value
    /// settings kept ahead of it.
    /// </summary>
    private static Simulation StartInTown(params (string key, string value)[] settings) =>
        Simulation.Start(settings.Append(("Configuration_Exercise", "TownTraffic")).ToArray());

    /// <summary>
    /// Tests move the user's car by setting this body transform's position directly.
    /// </summary>
    private static Transform Body(Simulation sim) => sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleBase.transform;

    [Fact]
    public void TheTownsCarsWaitOnTheSideLanesAndTheCarSeesOneInItsBlindSpotAsItPassesIt()
    {
        var sim = StartInTown();
        // Five frames let the spawner fill its pool of 8 cars. The active ones wait at |x| = 3.5,
        // on either side of the road's centre line.
        EngineHost.RunFrames(5);
        var service = (TrafficService)sim.Resolve<ITrafficService>();
        Assert.True(service.IsServiceReady);
        var cars = service.TrafficSpawner.TrafficCars;
        Assert.Equal(8, cars.Length);
        var waiting = cars.Where(car => car.gameObject.activeSelf).ToArray();
        Assert.NotEmpty(waiting);
        Assert.All(waiting, car => Assert.Equal(3.5f, Mathf.Abs(car.transform.position.x), 3));

        var passed = waiting[0].transform.position;
        Body(sim).position = new Vector3(0f, 0f, passed.z + 3f);
        EngineHost.RunFrames(2);
        var perception = sim.Resolve<IVehicleService>().MainVehicle.PerceptionController;
        Assert.True(passed.x > 0 ? perception.IsEntityInBlindSpotOnTheRight : perception.IsEntityInBlindSpotOnTheLeft);
        Assert.Contains(sim.Log, line => line.StartsWith("Perception blind spot"));
    }

    [Fact]
    public void EachTrafficCarsWheelsCarryARimShowingTheSameRandomRowOfItsTexture()
    {
        var sim = StartInTown();
        EngineHost.RunFrames(5);
        var cars = ((TrafficService)sim.Resolve<ITrafficService>()).TrafficSpawner.TrafficCars;
        // The true argument lets GetComponentInChildren find the descriptor even on an inactive
        // car.
        var wheels = cars[0].GetComponentInChildren<WheelsPivotDescriptor>(true);
        Assert.True(wheels.IsInitialized);
        // Each wheel pivot must hold exactly one renderer. Its property block must carry the
        // OffsetY offset and a _RandomValue.
        var rows = wheels.TransformPivots.Select(pivot =>
        {
            var block = new MaterialPropertyBlock();
            Assert.Single(pivot.TransformPivot.GetComponentsInChildren<MeshRenderer>(true)).GetPropertyBlock(block);
            Assert.Equal(WheelsPivotDescriptor.OffsetTextures.OffsetY, block.GetVector("_Offset"));
            return block.GetVector("_RandomValue");
        }).ToArray();
        // Both wheels must share the same random row, with y between 0 and 3.
        Assert.Equal(2, rows.Length);
        Assert.Equal(rows[0], rows[1]);
        Assert.InRange(rows[0].y, 0f, 3f);
    }

    [Fact]
    public void ATrafficCarDrivesItsLaneStopsAtTheRedLightWithItsBrakeLightsAndCrossesOnGreen()
    {
        var sim = StartInTown();
        EngineHost.RunFrames(5);
        var lights = Object.FindObjectsOfType<LogicTrafficLight>();
        // Every light is set to red first, so the spawned car meets a red light on its way.
        foreach (var light in lights) light.SetTrafficLightOn(TSTrafficLight.LightType.Red, 60, 0);
        var service = sim.Resolve<ITrafficService>();
        var golf = new CoroutineResult<TSTrafficAI>();
        // The Golf starts on the x = -3.5 lane at z = 260, turned 180° so it drives toward
        // decreasing z. The coroutine result is filled once the spawn finishes.
        sim.Resolve<ICoroutineService>().StartCoroutine(service, service.SpawnTrafficEntity(VehicleFactory.TrafficVehicleInfo.Id.Golf, new Vector3(-3.5f, 0f, 260f), Quaternion.Euler(0f, 180f, 0f), 1, 100, golf));
        EngineHost.RunFrames(500);
        var car = golf.result.transform;
        // After 500 frames the car has stopped between z = 211 and 214, logged that it stops for
        // the red light, and set _BrakeLights to 8 on its chassis.
        Assert.InRange(car.position.z, 211f, 214f);
        Assert.Contains(sim.Log, line => line.Contains("GolfRoot(Clone) stops for the red light"));
        var chassis = car.GetComponent<JALTALORTrafficSimpleCar>().GraphicsDescriptor.ChasisRenderer;
        var block = new MaterialPropertyBlock();
        chassis.GetPropertyBlock(block);
        Assert.Equal(8f, block.GetFloat("_BrakeLights"));

        // Once the lights turn green the car moves on past z = 190 and keeps its lane at x = -3.5.
        foreach (var light in lights) light.SetTrafficLightOn(TSTrafficLight.LightType.Green, 60, 0);
        EngineHost.RunFrames(250);
        Assert.InRange(car.position.z, -100f, 190f);
        Assert.Equal(-3.5f, car.position.x, 3);
    }

    [Fact]
    public void PassingTheBrokenDownCarAheadAbove30KmhIsAFaultAndDrivingIntoItACollision()
    {
        var sim = StartInTown();
        sim.StartDriving();
        // Full input on axis 26 for 150 frames builds speed without any SpeedLimitCrashId
        // infraction.
        Rewired.ReInput.SetAxis(26, 1f);
        EngineHost.RunFrames(150);
        var infractions = sim.Resolve<IInfractionService>();
        Assert.Equal(0, infractions.Count(StartInfractions.SpeedLimitCrashId));

        // The medium broken-down car appears ahead. Within 20 frames one SpeedLimitCrashId
        // infraction is counted before any collision; the collision follows within 100 more
        // frames.
        sim.Resolve<ITrafficService>().SpawnBrokenCarByDifficulty(TDifficulty.Medium);
        EngineHost.RunFrames(20);
        Assert.Equal(1, infractions.Count(StartInfractions.SpeedLimitCrashId));
        Assert.Equal(0, infractions.Count(InfractionId.Collision));
        EngineHost.RunFrames(100);
        Assert.Equal(1, infractions.Count(InfractionId.Collision));
    }

    [Fact]
    public void ACarAskedForStartsItsLaneAndIsTakenFromThePoolAgainOnceReleased()
    {
        var sim = StartInTown();
        EngineHost.RunFrames(5);
        var service = sim.Resolve<ITrafficService>();
        var coroutines = sim.Resolve<ICoroutineService>();
        var first = new CoroutineResult<TSTrafficAI>();
        // Asking for a Golf with argument 1 places it near (-3.5, 0, 460) without causing a
        // collision.
        coroutines.StartCoroutine(service, service.SpawnTrafficEntity(VehicleFactory.TrafficVehicleInfo.Id.Golf, 1, first));
        EngineHost.RunFrames(3);
        Assert.Equal(0, sim.Resolve<IInfractionService>().Count(InfractionId.Collision));
        Assert.True(first.result.gameObject.activeSelf);
        Assert.True(Vector3.Distance(new Vector3(-3.5f, 0f, 460f), first.result.transform.position) < 0.1f);

        // Release deactivates the car synchronously and parks it at (5000, 5000, 5000), the same
        // spot where idle pooled cars wait.
        service.ReleaseTrafficEntity(first.result);
        Assert.False(first.result.gameObject.activeSelf);
        Assert.Equal(new Vector3(5000, 5000, 5000), first.result.transform.position);
        var second = new CoroutineResult<TSTrafficAI>();
        // The next Golf request reuses the released instance, and argument 0 places it near (3.5,
        // 0, -100).
        coroutines.StartCoroutine(service, service.SpawnTrafficEntity(VehicleFactory.TrafficVehicleInfo.Id.Golf, 0, second));
        EngineHost.RunFrames(3);
        Assert.Same(first.result, second.result);
        Assert.True(Vector3.Distance(new Vector3(3.5f, 0f, -100f), second.result.transform.position) < 0.1f);
    }

    [Fact]
    public void APedestrianCrossesTheRoadAheadOfTheCarAndGoesBackToThePool()
    {
        var sim = StartInTown();
        EngineHost.RunFrames(5);
        // The medium pedestrian starts more than 10 m ahead of the car.
        sim.Resolve<ITrafficService>().SpawnCrossingEntityByDifficulty(TCrossingEntityType.pedestrian, TDifficulty.Medium);
        var pedestrian = Object.FindObjectsOfType<CrossingEntityMovement>().Single(entity => entity.Type == TCrossingEntityType.pedestrian);
        var start = pedestrian.transform.position;
        Assert.True(start.z > 10f);

        EngineHost.RunFrames(100);
        var walked = pedestrian.transform.position - start;
        // 2 × 5 / 3.6 ≈ 2.78 m is two seconds at 5 km/h. The walk is purely across the road (no z
        // change), at a height of 0.02.
        Assert.Equal(2f * 5f / 3.6f, walked.magnitude, 1);
        Assert.Equal(0f, walked.z, 3);
        Assert.Equal(0.02f, pedestrian.transform.position.y, 3);

        // After 1200 more frames the pedestrian has finished and is parented back under
        // EntitiesPool.
        EngineHost.RunFrames(1200);
        Assert.Equal("EntitiesPool", pedestrian.transform.parent.name);
    }

    [Fact]
    public void ARoadsideChargeRaisedAheadBlowsUpWhenTheCarDrivesOntoIt()
    {
        var sim = StartInTown(("Product_Has_ArmyEvents", "1"));
        EngineHost.RunFrames(5);
        ((TrafficService)sim.Resolve<ITrafficService>()).SpawnArmyExplosionEventByDifficulty(TArmyExplosionEvents.suspiciousVehicle, TDifficulty.Hard);
        var charge = Object.FindObjectOfType<ArmyExplosionEvent>();
        Assert.True(charge.transform.position.z > 10f);
        EngineHost.RunFrames(2);
        Assert.False(charge.Exploded);

        Body(sim).position = new Vector3(0f, 0f, charge.transform.position.z);
        EngineHost.RunFrames(2);
        Assert.True(charge.Exploded);
        Assert.True(charge.GetComponentInChildren<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void TheInstructorsRoadsideChargeEventRaisesTheChargeAheadOfTheTrainee()
    {
        var sim = StartInTown(("Product_Has_ArmyEvents", "1"));
        EngineHost.RunFrames(5);

        // The instructor's SUSPICIOUSVEHICLEIED action raises a charge ahead of the trainee and
        // logs the event.
        Rewired.ReInput.SetButton((int)TellaDor.Input.Actions.Action.SUSPICIOUSVEHICLEIED, true);
        EngineHost.RunFrames(2);

        Assert.True(Object.FindObjectOfType<ArmyExplosionEvent>().transform.position.z > 10f);
        Assert.Contains("Traffic event: roadside charge (suspiciousVehicle)", sim.Log);
    }

    [Fact]
    public void WithoutArmyEventsTheInstructorsRoadsideChargeEventPlacesAndLogsNoCharge()
    {
        var sim = StartInTown();
        EngineHost.RunFrames(5);
        // Without Product_Has_ArmyEvents the same action places no charge and logs no
        // roadside-charge event.
        Rewired.ReInput.SetButton((int)TellaDor.Input.Actions.Action.SUSPICIOUSVEHICLEIED, true);
        EngineHost.RunFrames(2);
        Assert.Null(Object.FindObjectOfType<ArmyExplosionEvent>());
        Assert.DoesNotContain(sim.Log, line => line.StartsWith("Traffic event: roadside charge"));
    }

    [Fact]
    public void TheJunctionsCrossStreetIsRedWhileTheMainRoadIsGreenAndTheyTakeTurns()
    {
        StartInTown();
        EngineHost.RunFrames(5);
        var lights = Object.FindObjectsOfType<LogicTrafficLight>();
        // Ordering by _id gives each light a stable index. Lights 0 and 3 (the main road) start
        // green while 1 and 2 are red, and after 1200 frames they swap.
        TSTrafficLight.LightType[] States() => lights.OrderBy(l => l._id).Select(l => l.tsTrafficLight.lightState).ToArray();
        var (green, red) = (TSTrafficLight.LightType.Green, TSTrafficLight.LightType.Red);
        Assert.Equal(new[] { green, red, red, green }, States());
        EngineHost.RunFrames(1200);
        Assert.Equal(new[] { red, green, green, red }, States());
    }

    [Fact]
    public void ALightsStateFromTheServerIsShownByThatLight()
    {
        var sim = StartInTown();
        EngineHost.RunFrames(5);
        var light = Object.FindObjectsOfType<LogicTrafficLight>().Single(l => l._id == 1);
        Assert.Equal((int)TSTrafficLight.LightType.Red, light.LightOn());

        var network = sim.Resolve<INetworkService>();
        // Light 1 starts red. A server message for id 1 sets it green, sets its timer to 7 and
        // turns its barrier to 80°. The assertions follow the send without running a frame, so the
        // message is applied immediately.
        var state = new TrafficLightNetMessage { trafficLightId = 1, lightOn = (int)TSTrafficLight.LightType.Green, timer = 7, rotX = 80 };
        sim.Resolve<INetworkMessageService>().ServerSendMessageToClient(network.Connection, NetMessageType.TRAFFICLIGHT_INFO, state);
        Assert.Equal(TSTrafficLight.LightType.Green, light.tsTrafficLight.lightState);
        Assert.Equal(7f, light.currentTime);
        Assert.True(light.greenLight.activeSelf);
        Assert.Equal(80f, light.barrier.transform.localEulerAngles.x, 3);
    }
}
