// notes/services1.md J33 (deformable soil terrain) and the mining scene's dumper faults: the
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
        var data = new TerrainData { heightmapResolution = 33, size = new Vector3(32, 10, 32) };
        var heights = new float[33, 33];
        for (int z = 0; z < 33; z++)
            for (int x = 0; x < 33; x++)
                heights[z, x] = height;
        data.SetHeights(0, 0, heights);
        var go = new GameObject("Terrain");
        go.transform.position = position;
        go.AddComponent<Terrain>().terrainData = data;
        go.AddComponent<TerrainCollider>().terrainData = data;
        go.AddComponent<ObiCollider>();
        go.AddComponent<TerrainWrapper>();
        return go.AddComponent<DeformableTerrain>();
    }

    private static Simulation StartMining(System.Action scene) => Simulation.Start(scene, ("Product_Has_DeformableMeshes", "true"));

    [Fact]
    public void ACutterDigsTheTerrainIntoParticles()
    {
        DeformableTerrain terrain = null;
        StartMining(() =>
        {
            terrain = NewTerrain(Vector3.zero);
            var bucket = new GameObject("Bucket");
            bucket.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
            bucket.transform.position = new Vector3(10, 4, 10);
            bucket.AddComponent<TerrainModifier>();
        });
        EngineHost.RunFrames(3);

        Assert.True(terrain.IsInitialized);
        Assert.Equal(3f, terrain.GetHeight(10, 10, false), 3);
        Assert.Equal(5f, terrain.GetHeight(12, 10, false), 3);
        // Nine samples cut 2 m deep give two 1 m particles each.
        Assert.Equal(18, Object.FindObjectOfType<ObiEmitter>().ActiveParticles);
    }
}
