using TellaDor.Services.EnvironmentService;
using UnityEngine;

/// <summary>
/// The snow of a product with deformable surfaces (setting Product_Has_DeformableSurface), built
/// in code as its scene and prefabs would hold it: the legacy culling with the deformable snow
/// surfaces along the circuit's road (8 m wide and 20 m long each, on the water layer, from z -10
/// to 290), and the deformable surface environment's prefab, which the environment components
/// instantiate when the full environment runs.
/// </summary>
public static class StartSnow
{
    public const float SurfaceLength = 20f, SurfaceWidth = 8f;
    public const int Surfaces = 15;

    public static void AddToScene(GameObject scene)
    {
        if (!JALTALORMonoInstaller.Configuration.TryGetValue("Product_Has_DeformableSurface", out bool deformableSurface) || !deformableSurface) return;
        var environment = new GameObject("DeformableSurfaceEnvironment");
        environment.AddComponent<DeformableSurfaceEnvironment>();
        EngineHost.MakeAsset(environment);
        scene.GetComponent<EnvironmentInstaller>().environmentSettings._deformableSurface = environment;

        var culling = new GameObject("LegacyCulling");
        culling.SetActive(false);
        for (int i = 0; i < Surfaces; i++)
        {
            var surface = new GameObject("SnowSurface" + i) { layer = LayerMask.NameToLayer("Water") };
            surface.transform.SetParent(culling.transform, false);
            surface.transform.position = new Vector3(0f, 0f, i * SurfaceLength);
            var box = surface.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, -0.05f, 0f);
            box.size = new Vector3(SurfaceWidth, 0.1f, SurfaceLength);
            surface.AddComponent<DeformableSurface>();
        }
        culling.AddComponent<Legacy.Culling.CullingManager>();
        culling.SetActive(true);
    }
}
