using Assets.platform.installers;
using Obi;
using TellaDor.Services.DeformableTerrains;
using UnityEngine;

/// <summary>
/// The mining scene's part, built in code: the deformable terrain installer with what its
/// service prefab holds, the terrains' particle manager (Obi solver, emitter with its material,
/// particle renderer) and the scenery's cargo manager; and the works area's soil bank, a
/// deformable terrain ahead of the first spawn point.
/// </summary>
public static class StartTerrain
{
    /// <summary>
    /// The soil bank: 32 m square (x -16 to 16, z 20 to 52) of 1 m samples, its top 1 m above
    /// the road.
    /// </summary>
    public static readonly Vector3 BankPosition = new Vector3(-16f, -2f, 20f);
    public const float BankHeight = 3f;

    public static DeformableTerrainServiceInstaller AddDeformableTerrainInstaller(GameObject scene)
    {
        AddSoilBank();
        var service = new GameObject("DeformableTerrainService");
        EngineHost.MakeAsset(service);
        service.AddComponent<DeformableTerrainService>();
        service.AddComponent<ObiSolver>();
        service.AddComponent<ObiEmitter>().EmitterMaterial = ScriptableObject.CreateInstance<ObiEmitterMaterial>();
        service.AddComponent<ObiInstancedParticleRenderer>();
        service.AddComponent<Manager>();
        service.AddComponent<SceneryCargoManager>();
        var installer = scene.AddComponent<DeformableTerrainServiceInstaller>();
        StartScene.Serialize(installer, "_deformableTerrainServicePrefab", service);
        return installer;
    }

    private static void AddSoilBank()
    {
        var data = new TerrainData { heightmapResolution = 33, size = new Vector3(32f, 10f, 32f) };
        var heights = new float[33, 33];
        for (int z = 0; z < 33; z++)
            for (int x = 0; x < 33; x++)
                heights[z, x] = BankHeight / data.size.y;
        data.SetHeights(0, 0, heights);
        var bank = new GameObject("SoilBank") { layer = LayerMask.NameToLayer("P_GroundTerrain") };
        bank.transform.position = BankPosition;
        bank.AddComponent<Terrain>().terrainData = data;
        bank.AddComponent<TerrainCollider>().terrainData = data;
        bank.AddComponent<ObiCollider>();
        bank.AddComponent<TerrainWrapper>();
        bank.AddComponent<DeformableTerrain>();
    }
}
