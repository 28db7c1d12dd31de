using Assets.platform.installers;
using Obi;
using TellaDor.Services.DeformableTerrains;
using UnityEngine;

/// <summary>
/// The mining scene's part, built in code: the deformable terrain installer with what its
/// service prefab holds, the terrains' particle manager (Obi solver, emitter with its material,
/// particle renderer) and the scenery's cargo manager.
/// </summary>
public static class StartTerrain
{
    public static DeformableTerrainServiceInstaller AddDeformableTerrainInstaller(GameObject scene)
    {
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
}
