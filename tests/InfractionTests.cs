// Driver targets, licence points and infraction detection: the
// infraction service's detectors on the user vehicle, driven through the program.
using System.Collections.Generic;
using System.Linq;
using Rewired;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.Infraction;
using TellaDor.Services.SceneryService;
using TrainingManager;
using UnityEngine;
using VehicleDynamics;
using Xunit;
using Zenject;

public class InfractionTests
{
    /// <summary>
    /// Starts the program on an exercise whose infractions cost the given points, as the launcher
    /// leaves them in the context; with licence points, the exercise is a training manager one.
    /// </summary>
    internal static Simulation Start(int licencePoints = 0, List<InfractionId> applicable = null, params (string id, int points)[] points)
    {
        // The hook runs while the container is being installed, before the services read the
        // context. Each (id, points) pair becomes an InfractionData with its points as text, so
        // ("5", 3) gives ID "5" and Points "3".
        SceneContext.ExtraBindingsInstallMethod = container =>
        {
            var context = container.Resolve<IContextService>();
            context.ExerciseInfractions = points.Select(p => new InfractionData { ID = p.id, Points = p.points.ToString() }).ToArray();
            var template = new ExerciseTemplate();
            // A training manager exercise is only created when licence points are given. It
            // carries the same infraction prices, which lets the driver target service charge them
            // against the licence.
            if (licencePoints > 0)
            {
                template.TrainingManagerExercise = new TmExercise { TotalLicensePoints = licencePoints };
                template.TrainingManagerExercise.Infractions.AddRange(points.Select(p => new TMInfraction(p.id, p.points)));
            }
            context.CurrentExerciseConfiguration = new ExerciseConfiguration(template);
            // Without a list of applicable infractions, the scenery's own filter setting is left
            // as it is.
            if (applicable == null) return;
            var filter = ScriptableObject.CreateInstance<InfractionFilter>();
            filter.ApplicableInfractions = applicable;
            container.Resolve<IConfiguration>().GetSetting<BasicScenerySetting>().InfractionFilter = filter;
        };
        // The hook is cleared in finally, so a later Start in the same process never reinstalls
        // these bindings, even when this start throws.
        try
        {
            return Simulation.Start();
        }
        finally
        {
            SceneContext.ExtraBindingsInstallMethod = null;
        }
    }

    /// <summary>
    /// Holds axis 26 at 1 for at most 3000 frames, stopping once the vehicle's speed passes kmh.
    /// Ten more frames let the detectors see the speed before the axis is released. If the speed is
    /// never reached, it returns without failing, and only the caller's asserts catch it.
    /// </summary>
    internal static void DriveAbove(Simulation sim, float kmh)
    {
        var vehicle = sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleRigidbody;
        sim.StartDriving();
        ReInput.SetAxis(26, 1f);
        for (int frame = 0; frame < 3000 && vehicle.SpeedInKilometersPerHour() <= kmh; frame++) EngineHost.RunFrames(1);
        EngineHost.RunFrames(10);
        ReInput.SetAxis(26, 0f);
    }

    internal static void Hit(Simulation sim, GameObject obstacle)
    {
        var body = sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleBase;
        // Each call adds another BoxCollider to the obstacle and sends it as a collision on the
        // vehicle body, and two frames are run so the detectors can handle it.
        body.SendMessage("OnCollisionEnter", new Collision(obstacle.AddComponent<BoxCollider>(), Vector3.back, Vector3.zero));
        EngineHost.RunFrames(2);
    }

    [Fact]
    public void DrivingOverTheCarsSpeedLimitRaisesOneSpeedingInfractionWithItsExercisePoints()
    {
        // Only the speeding infraction gets a price of 3 points, under exercise ID "5", which the
        // log line below is checked against.
        var sim = Start(points: ("5", 3));
        var infractions = sim.Resolve<IInfractionService>();
        infractions.SecurityMaxPoints = 10;
        var heard = new List<InfractionEventData>();
        var totals = new List<InfractionPointsData>();
        infractions.SubscribeAnyInfraction(heard.Add);
        infractions.SubscribeInfractionPoints(totals.Add);

        DriveAbove(sim, 50f);

        var speeding = Assert.Single(heard);
        Assert.Equal(StartInfractions.SpeedLimitId, speeding.Id);
        Assert.Equal(Category.Security, speeding.Category);
        Assert.Equal("Infraction_SpeedLimit", speeding.LocutionKey);
        Assert.Equal(3, speeding.Points);
        Assert.Equal(1, infractions.Count(StartInfractions.SpeedLimitId));
        // Security points start at the max of 10 set above and drop by the 3 the infraction costs,
        // leaving 7. The points event must be raised exactly once with that total.
        Assert.Equal(7, infractions.SecurityCurrentPoints);
        Assert.Equal(7, Assert.Single(totals).CurrentSecurityPoints);
        Assert.Contains(sim.Log, line => line.StartsWith("Infraction InfractionId: 5"));
    }

    [Fact]
    public void PassingAVehicleStoppedOnTheRoadFasterThan30KmhIsAnInfractionButCreepingByIsNot()
    {
        var sim = Start();
        var infractions = sim.Resolve<IInfractionService>();
        EngineHost.RunFrames(3);
        // A vehicle stopped on the road is perceived 20 m ahead and 2 m to the side. Twenty frames
        // at rest must raise no crash-speed infraction, while passing it above 30 km/h must raise
        // exactly one.
        PerceptionTests.Perceive(sim, Tags.VehicleStoppedOnRoad, new Vector3(2, 0, 20));
        EngineHost.RunFrames(20);
        Assert.Equal(0, infractions.Count(StartInfractions.SpeedLimitCrashId));

        DriveAbove(sim, 30f);
        Assert.Equal(1, infractions.Count(StartInfractions.SpeedLimitCrashId));
    }

    [Fact]
    public void ACollisionTakesItsPointsFromTheDriversLicence()
    {
        // The licence starts at 12 points and a collision (ID "1") costs 4, so one hit leaves 12 -
        // 4 = 8.
        var sim = Start(12, null, ("1", 4));
        var targets = sim.Resolve<IDriverTargetService>();
        Assert.Equal(12, targets.MaxPoints);

        Hit(sim, new GameObject("Wall"));

        Assert.Equal(8, targets.CurrentPoints);
        Assert.Equal(1, sim.Resolve<IInfractionService>().Count(InfractionId.Collision));
    }

    [Fact]
    public void HitsAreCountedOncePerCooldownConesApartAndTheGroundNever()
    {
        var sim = Start();
        var infractions = sim.Resolve<IInfractionService>();

        // Objects on the P_Ground layer must never count as collisions.
        var ground = new GameObject("Ground") { layer = LayerMask.NameToLayer("P_Ground") };
        Hit(sim, ground);
        Assert.Empty(infractions.GetInfractionList());

        // Two hits in a row count once. After 60 frames a third hit counts again, so 60 frames
        // outlasts the cooldown the test relies on.
        Hit(sim, new GameObject("Wall"));
        Hit(sim, new GameObject("Wall"));
        Assert.Equal(1, infractions.Count(InfractionId.Collision));
        EngineHost.RunFrames(60);
        Hit(sim, new GameObject("Wall"));
        Assert.Equal(2, infractions.Count(InfractionId.Collision));
        EngineHost.RunFrames(60);

        var cone = new GameObject("Cone");
        cone.AddComponent<MultiTag>().AddTag(Tags.Cone);
        // Cones come in through OnTriggerEnter, not a collision. They are counted as ConeCollision
        // under Efficiency, while the two wall collisions stay under Security.
        sim.Resolve<IVehicleService>().MainVehicle.Dynamics.VehicleBase.SendMessage("OnTriggerEnter", cone.AddComponent<BoxCollider>());
        EngineHost.RunFrames(2);
        Assert.Equal(1, infractions.Count(InfractionId.ConeCollision));
        Assert.Equal(1, infractions.Count(Category.Efficiency));
        Assert.Equal(2, infractions.Count(Category.Security));
    }

    [Fact]
    public void OnlyTheSceneryFiltersInfractionsAreDetectedAndNoneAfterTheSceneEnds()
    {
        // The scenery filter allows only Collision, so driving over the speed limit must record
        // nothing.
        var sim = Start(applicable: new List<InfractionId> { InfractionId.Collision });
        var infractions = sim.Resolve<IInfractionService>();

        DriveAbove(sim, 50f);
        Assert.Empty(infractions.GetInfractionList());

        // After FinalizeInScene no listener hears a new hit, and the service reports it is no
        // longer ready.
        infractions.FinalizeInScene();
        var heard = new List<InfractionEventData>();
        infractions.SubscribeAnyInfraction(heard.Add);
        Hit(sim, new GameObject("Wall"));
        Assert.Empty(heard);
        Assert.False(infractions.IsServiceReady);
    }

    [Fact]
    public void LicencePointsStopAtMinus99UnpricedInfractionsCostNothingAndNoneAfterTheScene()
    {
        // Only the collision (ID "1") is priced, at 60 points against a 5-point licence, so
        // speeding costs nothing and the licence stays at 5.
        var sim = Start(5, null, ("1", 60));
        var targets = sim.Resolve<IDriverTargetService>();

        DriveAbove(sim, 50f);
        Assert.Equal(5, targets.CurrentPoints);

        Hit(sim, new GameObject("Wall"));
        // 5 - 60 = -55. The second hit would give -115, but the licence is held at -99.
        Assert.Equal(-55, targets.CurrentPoints);
        EngineHost.RunFrames(60);
        Hit(sim, new GameObject("Wall"));
        Assert.Equal(-99, targets.CurrentPoints);

        // After the driver target service is finalised, the third hit is still counted by the
        // infraction service, and the licence stays at -99.
        targets.FinalizeInScene();
        EngineHost.RunFrames(60);
        Hit(sim, new GameObject("Wall"));
        Assert.Equal(3, sim.Resolve<IInfractionService>().Count(InfractionId.Collision));
        Assert.Equal(-99, targets.CurrentPoints);
    }

    [Fact]
    public void AnExerciseWithoutLicencePointsHasNoneAndEveryTargetSetIsAnnounced()
    {
        // An exercise without licence points leaves MaxPoints at 0 and the service ready.
        var sim = Start();
        var targets = sim.Resolve<DriverTargetService>();
        Assert.True(targets.IsServiceReady);
        Assert.Equal(0, targets.MaxPoints);

        var changes = new List<DriverTargetService.TargetKey>();
        targets.OnTargetChange += (key, value) => changes.Add(key);
        var range = new RangeTargetValue(20f, 40f);
        // Setting the same range twice raises OnTargetChange both times, so a change is announced
        // even when the value did not change. A key that was never set returns null.
        targets.SetTarget(DriverTargetService.TargetKey.Speedometer, range);
        targets.SetTarget(DriverTargetService.TargetKey.Speedometer, range);
        Assert.Equal(2, changes.Count);
        Assert.Same(range, targets.GetTarget(DriverTargetService.TargetKey.Speedometer));
        Assert.Null(targets.GetTarget(DriverTargetService.TargetKey.Brake));
    }
}
