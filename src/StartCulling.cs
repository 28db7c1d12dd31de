using Core.CullingSystem;
using Core.CullingSystem.Behaviours;
using UnityEngine;

/// <summary>
/// The scene's culling, built in code: scenery along the road whose renderers the culling
/// service switches on within 100 m of a camera that sees them, an overpass whose culling volume
/// shows it while a camera sees the volume, and a culling camera on the
/// logic cameras' environment camera (the driving camera among them), with its own distance
/// bands.
/// </summary>
public static class StartCulling
{
    /// <summary>
    /// The driving camera's distance bands, nearest first: very near under 25 m, then near, mid
    /// near (to 100 m), mid, mid far, far, and very far from 800 m.
    /// </summary>
    public static readonly float[] Bands = { 0f, 25f, 50f, 100f, 200f, 400f, 800f };

    public static void AddCulling(GameObject scene)
    {
        AddScenery("House1", new Vector3(12f, 0f, 150f));
        AddScenery("House2", new Vector3(-12f, 0f, 300f));
        AddVolume("Overpass", new Vector3(0f, 4f, 250f), new Vector3(20f, 8f, 10f));
        var cameras = scene.GetComponent<AWSCameraInstallerAGX>();
        if (cameras == null) return;
        var culling = cameras.logicCameraTemplate.transform.Find("Environment").gameObject.AddComponent<CullingCamera>();
        culling.overrideMode = CullingCamera.OverrideDistance.Fixed;
        culling.cullingDistances = (float[])Bands.Clone();
    }

    /// <summary>
    /// A culling volume (its box a trigger, so that it knows what is inside) whose renderer
    /// behaviour shows the mesh while a culling camera sees the volume.
    /// </summary>
    private static void AddVolume(string name, Vector3 position, Vector3 size)
    {
        var scenery = new GameObject(name);
        scenery.transform.position = position;
        var box = scenery.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        var volume = scenery.AddComponent<CullingVolume>();
        var behaviour = scenery.AddComponent<RendererVolumeBehaviour>();
        behaviour.CulledRenderer = scenery.AddComponent<MeshRenderer>();
        volume.behaviours.Add(behaviour);
    }

    private static void AddScenery(string name, Vector3 position)
    {
        var scenery = new GameObject(name);
        scenery.transform.position = position;
        scenery.AddComponent<MeshRenderer>();
        var behaviour = scenery.AddComponent<RendererCullingBehaviour>();
        behaviour.maxVisibleDistance = LodLevel.MidNear;
        var sphere = scenery.AddComponent<CullingSphere>();
        sphere.radius = 5f;
        sphere.behaviours.Add(behaviour);
    }
}
