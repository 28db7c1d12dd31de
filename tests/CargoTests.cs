// Cargo: unload zones filled in kilograms, their lamps and the detector-driven containers.
using TellaDor.Services;
using TellaDor.Services.DeformableTerrains;
using UnityEngine;
using Xunit;

public class CargoTests
{
    /// <summary>
    /// The BoxCollider is added before the UnloadZoneContainer. The kind decides which cargo the
    /// zone accepts, and maxKg is its capacity in kilograms.
    /// </summary>
    private static UnloadZoneContainer NewZone(UnloadZone kind, float maxKg)
    {
        var go = new GameObject("Zone " + kind);
        go.AddComponent<BoxCollider>();
        var zone = go.AddComponent<UnloadZoneContainer>();
        zone._unloadZone = kind;
        zone.zoneMaxCargo = maxKg;
        return zone;
    }

    [Fact]
    public void TheSceneryDumperLampsFollowTheZoneLoad()
    {
        UnloadZoneContainer zone = null;
        SceneryLoadweightSystem lamps = null;
        // The zone and lamps are built inside the start callback so they exist before the
        // simulation starts. An empty zone has all three lamps off after two frames.
        Simulation.Start(() =>
        {
            zone = NewZone(UnloadZone.SandDumper, 10000);
            lamps = zone.gameObject.AddComponent<SceneryLoadweightSystem>();
            lamps.GreenLight = new GameObject("Green");
            lamps.YellowLight = new GameObject("Yellow");
            lamps.RedLight = new GameObject("Red");
        });
        EngineHost.RunFrames(2);
        Assert.False(lamps.GreenLight.activeSelf || lamps.YellowLight.activeSelf || lamps.RedLight.activeSelf);

        // 3000 of 10000 kg lights green.
        zone.AddCargo(3000, CargoType.SAND);
        Assert.True(lamps.GreenLight.activeSelf);
        // A sand dumper refuses ROCK, so the load stays at 3000 and green stays lit.
        zone.AddCargo(5000, CargoType.ROCK);
        Assert.True(lamps.GreenLight.activeSelf);
        // 8000 of 10000 kg switches to yellow and turns green off.
        zone.AddCargo(5000, CargoType.SAND);
        Assert.True(lamps.YellowLight.activeSelf);
        Assert.False(lamps.GreenLight.activeSelf);
        // A further 5000 kg would make 13000, but the load is capped at the 10000 kg capacity,
        // which turns red on and yellow off.
        zone.AddCargo(5000, CargoType.SAND);
        Assert.Equal(10000, zone.GetCargo());
        Assert.True(lamps.RedLight.activeSelf);
        Assert.False(lamps.YellowLight.activeSelf);
    }

    [Fact]
    public void ZonesTakeOnlyTheirCargoUpToTheirCapacityAndReportTons()
    {
        Simulation.Start();
        var rocks = NewZone(UnloadZone.Rocks, 100);
        var sand = NewZone(UnloadZone.Sand, 100);
        var crusher = NewZone(UnloadZone.Crusher, 100);
        EngineHost.RunFrames(1);
        var reported = new System.Collections.Generic.List<(float, UnloadZone)>();
        rocks.OnCargoVariationInZone += (tons, kind) => reported.Add((tons, kind));

        rocks.AddCargo(90, CargoType.ROCK);
        // Called without a type, AddCargo accepts only up to capacity and returns 10: 90 + 20
        // overshoots the 100 kg limit by 10, leaving room for 10.
        Assert.Equal(10, rocks.AddCargo(20));
        // A Rocks zone refuses SAND, so neither the load nor the reported events change.
        rocks.AddCargo(50, CargoType.SAND);
        Assert.Equal(100, rocks.GetCargo());
        // OnCargoVariationInZone reports each change in tons: 90 kg gives 0.09 and 10 kg gives
        // 0.01.
        Assert.Equal(new[] { (0.09f, UnloadZone.Rocks), (0.01f, UnloadZone.Rocks) }, reported);

        // A Sand zone takes 500 kg past its 100 kg capacity, and its GetCargoRatio stays 0.
        sand.AddCargo(500, CargoType.SAND);
        Assert.Equal(500, sand.GetCargo());
        Assert.Equal(0, sand.GetCargoRatio);
        crusher.AddCargo(40, CargoType.ROCK);
        Assert.Equal(40, crusher.GetCargo());

        // Disabling a zone empties it and reports the removal as a negative change: −100 kg is
        // −0.1 tons.
        rocks.enabled = false;
        Assert.Equal(0, rocks.GetCargo());
        Assert.Equal((-0.1f, UnloadZone.Rocks), reported[^1]);
    }

    [Fact]
    public void TheDetectorMassFillsTheContainerUntilARatioIsSetFromOthers()
    {
        Simulation.Start();
        var zone = NewZone(UnloadZone.none, 100);
        var detector = zone.gameObject.AddComponent<ParticleDetector>();
        detector.density = 10;
        var manager = zone.gameObject.AddComponent<PhysicCargoManager>();
        // PhysicCargoManager feeds the detector's mass into this container. The detector's density
        // is 10, so a volume change of 1.28 shows as 12 kg.
        manager.cargoContainer = zone;
        manager.detector = detector;
        EngineHost.RunFrames(1);

        detector.ChangeVolume(1.28f);
        Assert.Equal(12, zone.GetCargo());

        // Once a ratio is set from others, the load follows it: 0.5 of 100 kg gives 50 after the
        // next volume change, and a further change brings it to 70.
        zone.SetCargoRatioFromOthers(0.5f);
        detector.ChangeVolume(1f);
        Assert.Equal(50, zone.GetCargo());
        detector.ChangeVolume(1f);
        Assert.Equal(70, zone.GetCargo());
    }

    [Fact]
    public void ATrafficDumperShowsItsLoadOnTheCargoAnimationAndARockDumperStaysFull()
    {
        Simulation.Start();
        // Builds a dumper whose Animator sits on a "Body" child. The zone sits under a sibling
        // "Cargo" child, which carries the TrafficCargoRepresentation.
        Animator NewDumper(UnloadZone kind, bool inverted, out UnloadZoneContainer zone)
        {
            var truck = new GameObject("Dumper " + kind);
            var animator = new GameObject("Body").AddComponent<Animator>();
            animator.transform.SetParent(truck.transform);
            var cargo = new GameObject("Cargo");
            cargo.transform.SetParent(truck.transform);
            zone = NewZone(kind, 1000);
            zone.transform.SetParent(cargo.transform);
            cargo.AddComponent<TrafficCargoRepresentation>().invertAnimation = inverted;
            return animator;
        }
        var sand = NewDumper(UnloadZone.SandDumper, false, out var sandZone);
        var rock = NewDumper(UnloadZone.RockDumper, true, out var rockZone);
        EngineHost.RunFrames(1);

        sandZone.AddCargo(250, CargoType.SAND);
        rockZone.AddCargo(250, CargoType.ROCK);
        EngineHost.RunFrames(1);
        // The sand dumper plays the "Cargo" state at its load ratio: 250 of 1000 kg is a
        // normalized time of 0.25.
        Assert.Equal(Animator.StringToHash("Cargo"), sand.GetCurrentAnimatorStateInfo(0).shortNameHash);
        Assert.Equal(0.25f, sand.GetCurrentAnimatorStateInfo(0).normalizedTime, 2);
        // The inverted rock dumper stays on its last frame (normalized time 1) with the animator
        // stopped (speed 0).
        Assert.Equal((1f, 0f), (rock.GetCurrentAnimatorStateInfo(0).normalizedTime, rock.speed));
    }

    [Fact]
    public void TheSceneryDumpersAreSetToALoadLevelOrEmptied()
    {
        Simulation.Start();
        var sand = NewZone(UnloadZone.SandDumper, 2000);
        var rock = NewZone(UnloadZone.RockDumper, 1000);
        var crusher = NewZone(UnloadZone.Crusher, 1000);
        ISceneryCargoManager dumpers = new GameObject("SceneryCargoManager").AddComponent<SceneryCargoManager>();
        EngineHost.RunFrames(1);
        crusher.AddCargo(300, CargoType.ROCK);

        // SetDumpersLoadLevel75 fills each dumper to 75% of capacity, 2000 → 1500 and 1000 → 750.
        // The crusher keeps its 300.
        dumpers.SetDumpersLoadLevel75();
        Assert.Equal((1500f, 750f, 300f), (sand.GetCargo(), rock.GetCargo(), crusher.GetCargo()));
        // Emptying clears only the dumpers, so the crusher still holds 300.
        dumpers.SetDumpersEmptyFromUser();
        Assert.Equal((0f, 0f, 300f), (sand.GetCargo(), rock.GetCargo(), crusher.GetCargo()));
    }
}

// Moving an AGX object with its bodies and joints; nothing in the tree calls it yet.
public class PhysicsOperationTests
{
    [Fact]
    public void AMovedObjectKeepsItsLayoutSpawnsForThreeQuartersOfASecondAndRespawnsAtItsNewInitialPose()
    {
        Simulation.Start();
        var root = new GameObject("Pallet");
        var body = new GameObject("Body", typeof(AGXUnity.RigidBody), typeof(AGXUnity.MergeSplitProperties));
        body.transform.SetParent(root.transform, false);
        var joint = new GameObject("Joint", typeof(AGXUnity.Constraint));
        joint.transform.SetParent(root.transform, false);
        joint.transform.localPosition = new Vector3(1f, 0f, 0f);
        var operations = root.AddComponent<TellaDor.Cargo.PhysicsOperationBehaviour>();

        // The joint is moved after the component was added. Translate puts it back at the (1, 0,
        // 0) local position it had before.
        joint.transform.localPosition = new Vector3(3f, 0f, 0f);
        // The final true makes the new pose the initial pose that Respawn later returns to.
        operations.Translate(new Vector3(5f, 0f, 0f), Quaternion.Euler(0f, 90f, 0f), true);
        Assert.True(operations.IsSpawning);
        Assert.Equal(new Vector3(1f, 0f, 0f), joint.transform.localPosition);
        // Ten frames into spawning, merging is enabled on the body's MergeSplitProperties.
        EngineHost.RunFrames(10);
        Assert.True(body.GetComponent<AGXUnity.MergeSplitProperties>().EnableMerge);
        // Another 0.8 s of frames passes the three-quarter-second spawn time, so IsSpawning ends.
        EngineHost.RunFrames((int)(0.8f / Time.deltaTime));
        Assert.False(operations.IsSpawning);

        root.transform.position = Vector3.zero;
        // Respawn restores the pose passed to Translate: position (5, 0, 0) and a yaw of 90
        // degrees.
        operations.Respawn();
        Assert.Equal(new Vector3(5f, 0f, 0f), root.transform.position);
        Assert.Equal(90f, root.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void TheSceneContextManagerKeepsTheExerciseLoadParametersInStepWithTheTruckCargo()
    {
        var sim = Simulation.Start(("VEHICLE_TYPE", "Truck"));
        var parameters = sim.Resolve<IContextService>().ModifiedExerciseParameteres;
        parameters["WEIGHT_CHARGE"] = "0.00";
        parameters["POSITION_CHARGE"] = "";
        // With this button held for two frames as a Truck, the manager writes the truck's cargo
        // into the exercise parameters: weight as a two-decimal string and position as a name.
        Rewired.ReInput.SetButton(156, true);
        EngineHost.RunFrames(2);
        Assert.Equal("0.50", parameters["WEIGHT_CHARGE"]);
        Assert.Equal("MIDDLE", parameters["POSITION_CHARGE"]);
    }
}
