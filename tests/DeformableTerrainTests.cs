// The deformable soil terrain and the mining scene's dumper faults: the
// deformable terrain service bound by its installer on a product with deformable meshes.
using System.Linq;
using Obi;
using TellaDor.Services;
using TellaDor.Services.DeformableTerrains;
using TellaDor.Services.Infraction;
using UnityEngine;
using Xunit;

public class DeformableTerrainTests
{
    /// <summary>A 32 m square terrain of 1 m samples, 10 m high at most, its ground at 5 m.</summary>
    private static DeformableTerrain NewTerrain(Vector3 position, float height = 0.5f)
    {
        // Resolution 33 over 32 m puts samples 1 m apart. With a height of 10, the default 0.5
        // puts the ground at 5 m.
        var data = new TerrainData { heightmapResolution = 33, size = new Vector3(32, 10, 32) };
        var heights = new float[33, 33];
        for (int z = 0; z < 33; z++)
            for (int x = 0; x < 33; x++)
                heights[z, x] = height;
        // Heights are indexed row first, and z selects the row.
        data.SetHeights(0, 0, heights);
        var go = new GameObject("Terrain");
        go.transform.position = position;
        go.AddComponent<Terrain>().terrainData = data;
        go.AddComponent<TerrainCollider>().terrainData = data;
        go.AddComponent<ObiCollider>();
        go.AddComponent<TerrainWrapper>();
        return go.AddComponent<DeformableTerrain>();
    }

    /// <summary>
    /// The deformable meshes flag is set so the deformable terrain service is available to the
    /// mining tests.
    /// </summary>
    private static Simulation StartMining(System.Action scene) => Simulation.Start(scene, ("Product_Has_DeformableMeshes", "true"));

    [Fact]
    public void ACutterDigsTheTerrainIntoParticles()
    {
        DeformableTerrain terrain = null;
        StartMining(() =>
        {
            terrain = NewTerrain(Vector3.zero);
            var bucket = new GameObject("Bucket");
            // The 2 m bucket at height 4 spans 3 to 5 m vertically and 9 to 11 m in x and z.
            bucket.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            bucket.transform.position = new Vector3(10, 4, 10);
            bucket.AddComponent<TerrainModifier>();
        });
        EngineHost.RunFrames(3);

        Assert.True(terrain.IsInitialized);
        // Under the bucket the ground is cut from 5 to 3 m; at x 12, outside it, the ground stays
        // at 5.
        Assert.Equal(3f, terrain.GetHeight(10, 10, false), 3);
        Assert.Equal(5f, terrain.GetHeight(12, 10, false), 3);
        // Nine samples cut 2 m deep give two 1 m particles each.
        Assert.Equal(18, Object.FindObjectOfType<ObiEmitter>().ActiveParticles);
    }

    [Fact]
    public void APitWallSteeperThanTheSlopeThresholdSlidesOnceTheBucketLeaves()
    {
        DeformableTerrain terrain = null;
        GameObject bucket = null;
        StartMining(() =>
        {
            terrain = NewTerrain(Vector3.zero);
            bucket = new GameObject("Bucket");
            bucket.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            bucket.transform.position = new Vector3(10, 4, 10);
            bucket.AddComponent<TerrainModifier>();
        });
        EngineHost.RunFrames(150);
        // The ground next to the bucket is blocked while it is there.
        Assert.Equal(5f, terrain.GetHeight(12, 10, false), 3);

        // Deactivating the bucket lets the 2 m step between x 11 and x 12 slide over 150 frames. A
        // point far off at (20, 20) stays at 5.
        bucket.SetActive(false);
        EngineHost.RunFrames(150);
        float wall = terrain.GetHeight(12, 10, false), pit = terrain.GetHeight(11, 10, false);
        // If this fails, the message shows both heights.
        Assert.True(wall < 5f && pit > 3f, wall + " " + pit);
        Assert.Equal(5f, terrain.GetHeight(20, 20, false), 3);
    }

    [Fact]
    public void UnloadingIntoADumperAndSendingItAwayPartFilledAreFaults()
    {
        UnloadZoneContainer dumper = null;
        var sim = StartMining(() =>
        {
            dumper = new GameObject("Dumper").AddComponent<UnloadZoneContainer>();
            dumper._unloadZone = UnloadZone.SandDumper;
            // The capacity is 1000, so cargo ratios are read in thousandths.
            dumper.zoneMaxCargo = 1000;
        });
        var infractions = sim.Resolve<IInfractionService>();
        var dumpers = sim.Resolve<IDeformableTerrainsOperationsService>().GetCargoManager();

        // Load levels set by the instructor are not unloading.
        dumpers.SetDumpersLoadLevel25();
        EngineHost.RunFrames(20);
        Assert.Equal(0, infractions.Count(StartInfractions.UnloadWhileMovingId));
        // Twenty frames of 10 units each add 200 units while running, and the unload-while-moving
        // fault is counted once, not once per addition.
        for (int frame = 0; frame < 20; frame++)
        {
            dumper.AddCargo(10, CargoType.SAND);
            EngineHost.RunFrame();
        }
        Assert.Equal(1, infractions.Count(StartInfractions.UnloadWhileMovingId));
        // 0.45 is 450 of 1000: 250 from the 25 percent level plus the 200 added.
        Assert.Equal(0.45f, dumper.GetCargoRatio, 3);

        // Emptying the part-filled dumper counts one wrong fill, and emptying it again adds none.
        dumpers.SetDumpersEmptyFromUser();
        Assert.Equal(1, infractions.Count(StartInfractions.WrongDumperFillId));
        dumpers.SetDumpersEmptyFromUser();
        Assert.Equal(1, infractions.Count(StartInfractions.WrongDumperFillId));
    }
}

public class SoilBankTests
{
    [Fact]
    public void TheWheelLoadersLoweredBucketDigsATrenchThroughTheWorksAreasSoilBank()
    {
        var sim = Simulation.Start(("VEHICLE_TYPE", "WheelLoader"), ("Product_Has_DeformableMeshes", "true"));
        EngineHost.RunFrames(3);
        var bank = Object.FindObjectOfType<DeformableTerrain>();
        Assert.True(bank.IsInitialized);
        // Before driving, the bank stands at BankHeight at (16, 5).
        Assert.Equal(StartTerrain.BankHeight, bank.GetHeight(16, 5, false), 3);
        // Button 32 is held before driving starts, and axis 26 at 0.4 then drives for 650 frames.
        Rewired.ReInput.SetButton(32, true);
        sim.StartDriving();
        Rewired.ReInput.SetAxis(26, 0.4f);
        EngineHost.RunFrames(650);

        // The trench lowers (16, 5) by more than 1 m, leaves (4, 5) untouched, and the dug soil
        // turns into particles.
        Assert.True(bank.GetHeight(16, 5, false) < StartTerrain.BankHeight - 1f);
        Assert.Equal(StartTerrain.BankHeight, bank.GetHeight(4, 5, false), 3);
        Assert.True(Object.FindObjectOfType<Manager>().GetNActiveParticles() > 0);
    }
}
