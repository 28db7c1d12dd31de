// Distance-band sphere culling and volume culling.
using System.Collections.Generic;
using Core.CullingSystem;
using Core.CullingSystem.Behaviours;
using TellaDor.Services;
using UnityEngine;
using Xunit;

public class CullingTests
{
    /// <summary>Where the tests' own cameras and objects stand: out of the driving camera's sight.</summary>
    private static readonly Vector3 Away = new Vector3(5000, 0, 0);

    /// <summary>
    /// Only when distances are passed does the camera switch to fixed mode with those band edges;
    /// otherwise CullingCamera keeps its own mode.
    /// </summary>
    private static Camera NewCamera(Vector3 at, params float[] fixedDistances)
    {
        var go = new GameObject("Camera");
        go.transform.position = at;
        var cullingCamera = go.AddComponent<CullingCamera>();
        if (fixedDistances.Length > 0)
        {
            cullingCamera.overrideMode = CullingCamera.OverrideDistance.Fixed;
            cullingCamera.cullingDistances = fixedDistances;
        }
        // The Camera is read back, never added, so it must be on the object once CullingCamera is
        // there.
        return go.GetComponent<Camera>();
    }

    /// <summary>
    /// The sphere holds one renderer behaviour, which hides it beyond the given LOD level.
    /// </summary>
    private static Renderer NewSphere(Vector3 at, LodLevel maxVisibleDistance)
    {
        var go = new GameObject("Sphere");
        go.transform.position = at;
        var renderer = go.AddComponent<MeshRenderer>();
        var behaviour = go.AddComponent<RendererCullingBehaviour>();
        behaviour.maxVisibleDistance = maxVisibleDistance;
        go.AddComponent<CullingSphere>().behaviours.Add(behaviour);
        return renderer;
    }

    /// <summary>
    /// Builds a 4 m cube trigger. Its renderer sits on a separate object named Mesh, so the
    /// volume's behaviour alone decides whether that renderer is on.
    /// </summary>
    private static CullingVolume NewVolume(Vector3 at, out Renderer renderer, out RendererVolumeBehaviour behaviour)
    {
        var go = new GameObject("Volume");
        go.transform.position = at;
        go.AddComponent<BoxCollider>().size = new Vector3(4, 4, 4);
        var volume = go.AddComponent<CullingVolume>();
        renderer = new GameObject("Mesh").AddComponent<MeshRenderer>();
        behaviour = go.AddComponent<RendererVolumeBehaviour>();
        behaviour.CulledRenderer = renderer;
        volume.behaviours.Add(behaviour);
        return volume;
    }

    [Fact]
    public void SphereRenderersFollowTheCameraDistanceBandAndFrustum()
    {
        Camera camera = null;
        Renderer renderer = null;
        // The camera and sphere are created in the start callback, so they are in the scene as the
        // simulation starts.
        var sim = Simulation.Start(() =>
        {
            // Band edges fall every 10 m from 0 to 60, and the sphere stands 15 m in front of the
            // camera.
            camera = NewCamera(Away, 0, 10, 20, 30, 40, 50, 60);
            renderer = NewSphere(Away + new Vector3(0, 0, 15), LodLevel.MidNear);
        });
        EngineHost.RunFrames(5);
        Assert.True(sim.Resolve<ICullingService>().IsServiceReady);
        Assert.True(renderer.enabled);

        // From 30 m behind, the sphere is 45 m away and MidNear no longer shows it; at 15 m it
        // did.
        camera.transform.position = Away + new Vector3(0, 0, -30);
        EngineHost.RunFrames(3);
        Assert.False(renderer.enabled);

        camera.transform.position = Away;
        EngineHost.RunFrames(3);
        Assert.True(renderer.enabled);

        // Turning 180 degrees puts the sphere behind the camera at an unchanged distance, so this
        // step checks the frustum alone.
        camera.transform.rotation = Quaternion.Euler(0, 180, 0);
        EngineHost.RunFrames(3);
        Assert.False(renderer.enabled);
    }

    [Fact]
    public void AMeshSphereSeenInABandWithoutItsOwnMeshDrawsItsMeshAgain()
    {
        MeshFilter filter = null;
        Simulation.Start(() =>
        {
            NewCamera(Away, 0, 10, 20, 30, 40, 50, 60);
            filter = new GameObject("Sphere").AddComponent<MeshFilter>();
            filter.transform.position = Away + new Vector3(0, 0, 15);
            filter.sharedMesh = new Mesh { name = "Body" };
            var behaviour = filter.gameObject.AddComponent<LODMeshFilterCullingBehaviour>();
            behaviour.farMesh = new Mesh { name = "Far" };
            filter.gameObject.AddComponent<CullingSphere>().behaviours.Add(behaviour);
        });
        EngineHost.RunFrames(5);
        // At 15 m the filter holds a mesh named Body again, not Far. The null-conditional makes a
        // missing mesh a failed assertion rather than an exception.
        Assert.StartsWith("Body", filter.sharedMesh?.name);
    }

    [Fact]
    public void TheRoadsideSceneryShowsOnlyWhileTheDrivingCameraSeesItWithin100Metres()
    {
        var sim = Simulation.Start();
        // The house is judged from the driving camera, so these tests move the main vehicle's body
        // rather than a test camera.
        var body = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Dynamics.VehicleBase.transform;
        var house = GameObject.Find("House1").GetComponent<Renderer>();
        EngineHost.RunFrames(3);
        // House1 is off at the start, on with the body at z 80 and off again at z 200, which
        // brackets the 100 m in the test name.
        Assert.False(house.enabled);

        body.position = new Vector3(0, 0, 80);
        EngineHost.RunFrames(3);
        Assert.True(house.enabled);
        body.position = new Vector3(0, 0, 200);
        EngineHost.RunFrames(3);
        Assert.False(house.enabled);
        Assert.Contains("[Culling System] House1 renderers on", sim.Log);
    }

    [Fact]
    public void TheOverpassVolumeShowsItsRendererUntilTheDrivingCameraHasPassedIt()
    {
        var sim = Simulation.Start();
        var body = sim.Resolve<VehicleDynamics.IVehicleService>().MainVehicle.Dynamics.VehicleBase.transform;
        var overpass = GameObject.Find("Overpass").GetComponent<Renderer>();
        EngineHost.RunFrames(3);
        Assert.True(overpass.enabled);

        // At z 300 the overpass is hidden, so the volume keeps its renderer on only until the
        // vehicle has passed.
        body.position = new Vector3(0, 0, 300);
        EngineHost.RunFrames(3);
        Assert.False(overpass.enabled);
        Assert.Contains("[Culling System] Overpass volume renderer on", sim.Log);
    }

    [Fact]
    public void VolumeBehavioursFollowTheFrustumAndTheTrigger()
    {
        Camera camera = null;
        CullingVolume volume = null;
        Renderer renderer = null;
        RendererVolumeBehaviour behaviour = null;
        Simulation.Start(() =>
        {
            camera = NewCamera(Away);
            volume = NewVolume(Away + new Vector3(0, 0, 20), out renderer, out behaviour);
        });
        EngineHost.RunFrames(3);
        Assert.True(renderer.enabled);
        Assert.True(behaviour.IsVisible);

        // SendMessage calls the volume's OnTriggerEnter with a sphere collider added to the
        // camera, as if the camera had entered the trigger.
        volume.SendMessage("OnTriggerEnter", camera.gameObject.AddComponent<SphereCollider>());
        EngineHost.RunFrames(2);
        Assert.True(behaviour.IsInsideVolume);

        // Facing away both hides the renderer and clears IsInsideVolume, although no exit message
        // was sent.
        camera.transform.rotation = Quaternion.Euler(0, 180, 0);
        EngineHost.RunFrames(2);
        Assert.False(renderer.enabled);
        Assert.False(behaviour.IsInsideVolume);
    }

    [Fact]
    public void QueueRunsFiveItemsAFrameHighestPriorityFirstAndEachOwnerOnce()
    {
        var sim = Simulation.Start();
        var queue = sim.Resolve<CullingManager>().GetComponent<CullingQueue>();
        var ran = new List<string>();
        // Six low-priority items, low0 to low5, are more than one frame's share.
        for (int i = 0; i < 6; i++)
        {
            string name = "low" + i;
            queue.Enqueue(name, () => ran.Add(name), Priority.LOW);
        }
        // Enqueueing an owner again at the same priority keeps the queued action: low0 runs and
        // "low0 again" never does.
        queue.Enqueue("low0", () => ran.Add("low0 again"), Priority.LOW);
        // At a higher priority the owner's entry is replaced and moved ahead, so "low5 moved" runs
        // first and the first low5 action never runs.
        queue.Enqueue("low5", () => ran.Add("low5 moved"), Priority.HIGH);
        // Probes are queued apart from the items.
        queue.EnqueueProbe("probe1", () => ran.Add("probe1"), Priority.LOW);
        queue.EnqueueProbe("probe2", () => ran.Add("probe2"), Priority.HIGH);

        EngineHost.RunFrames(1);
        // Frame one runs five items (low5 moved, then low0 to low3) followed by one probe, the
        // high one. Frame two runs low4 and then probe1, so probes run one a frame, after the
        // items.
        Assert.Equal(new[] { "low5 moved", "low0", "low1", "low2", "low3", "probe2" }, ran);
        EngineHost.RunFrames(1);
        Assert.Equal(new[] { "low4", "probe1" }, ran.GetRange(6, ran.Count - 6));
    }

    [Fact]
    public void OccludableVolumeBeyondItsDistanceIsHiddenOnceOcclusionIsOn()
    {
        Camera camera = null;
        Renderer renderer = null;
        var sim = Simulation.Start(() =>
        {
            camera = NewCamera(Away);
            var volume = NewVolume(Away + new Vector3(0, 0, 20), out renderer, out _);
            volume.Occludable = true;
            volume.OccludableDistance = 10;
        });
        EngineHost.RunFrames(3);
        Assert.True(renderer.enabled);

        // Occlusion stays off for the first frames. The 150 frames after it is switched on give
        // the pass time to hide the volume, whose centre is 20 m away, beyond its 10 m occludable
        // distance.
        sim.Resolve<CullingManager>().ocSettings.doOcclusion = true;
        EngineHost.RunFrames(150);
        Assert.False(renderer.enabled);

        // From 12 m forward the centre is 8 m away, within the occludable distance, and the
        // renderer shows again.
        camera.transform.position = Away + new Vector3(0, 0, 12);
        EngineHost.RunFrames(150);
        Assert.True(renderer.enabled);
    }

    [Fact]
    public void AVolumeThatOneCameraSeesClearlyStaysShownWhileAFartherCameraFindsItOccluded()
    {
        Camera near = null;
        Renderer renderer = null;
        var sim = Simulation.Start(() =>
        {
            near = NewCamera(Away);
            // This second camera sees the volume from 40 m and the near one from 8 m. The renderer
            // stays on, so one camera's clear view outweighs the other's occlusion.
            NewCamera(Away + new Vector3(0, 0, -20));
            var volume = NewVolume(Away + new Vector3(0, 0, 20), out renderer, out _);
            volume.Occludable = true;
            volume.OccludableDistance = 10;
        });
        sim.Resolve<CullingManager>().ocSettings.doOcclusion = true;
        near.transform.position = Away + new Vector3(0, 0, 12);
        EngineHost.RunFrames(150);
        Assert.True(renderer.enabled);
    }
}
