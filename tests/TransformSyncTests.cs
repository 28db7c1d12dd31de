// Network replication: sync behaviours attached to networked prefabs, and a copy without authority interpolating the frames it receives.
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class TransformSyncTests
{
    [Fact]
    public void ACopyWithoutAuthorityFollowsTheReceivedFramesBehindAndSnapsOnLongJumps()
    {
        Simulation.Start();
        var bus = new GameObject("Bus");
        bus.AddComponent<VehicleMeshDescriptor>();
        bus.AddComponent<NetworkIdentity>();
        var sync = NetAuthorityBehaviour.AddTo<TransformSync>(bus);
        Assert.Equal(10, sync.sendRate);
        EngineHost.RunFrames(1);

        sync.SendTransforms(1.0f);
        sync.SendTransforms(1.0f);
        bus.transform.position = new Vector3(10, 0, 0);
        sync.SendTransforms(1.1f);
        bus.transform.position = Vector3.zero;
        EngineHost.RunFrames(1);
        Assert.InRange(bus.transform.position.x, 0.1f, 9.9f);
        EngineHost.RunFrames(10);
        Assert.Equal(10, bus.transform.position.x, 3);

        sync.SendTransforms(1.2f);
        bus.transform.position = new Vector3(100, 0, 0);
        sync.SendTransforms(1.3f);
        bus.transform.position = new Vector3(10, 0, 0);
        while (sync.SyncTime <= 1.1f)
        {
            Assert.Equal(10, bus.transform.position.x, 3);
            EngineHost.RunFrames(1);
        }
        Assert.Equal(100, bus.transform.position.x, 3);
    }

    [Fact]
    public void SyncBehavioursStayOnlyWhereTheyApply()
    {
        Simulation.Start();
        Assert.Null(NetAuthorityBehaviour.AddTo<TransformSync>(new GameObject("Crate")));

        var bus = new GameObject("Articulated bus");
        bus.AddComponent<BellowsDescriptor>();
        var root = new GameObject("root");
        root.transform.SetParent(bus.transform);
        var front = new GameObject("front");
        front.transform.SetParent(root.transform);
        var back = new GameObject("back");
        back.transform.SetParent(root.transform);

        Assert.Null(NetAuthorityBehaviour.AddTo<VehicleBellowSync>(bus));
        Assert.Null(bus.GetComponent<VehicleBellowSync>());
        var sync = bus.GetComponent<TransformSync>();
        Assert.Equal(new[] { front.transform, back.transform }, sync.transformsToSync.ConvertAll(t => t.transform));

        sync.RemoveTransform(front.transform);
        sync.RemoveTransform(back.transform);
        Assert.True(sync == null);
    }
}
