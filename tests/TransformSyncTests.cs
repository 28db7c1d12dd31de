// Network replication: sync behaviours attached to networked prefabs, a copy without authority interpolating the frames it receives, rigidbody state in its byte order.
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
        // On an object carrying a VehicleMeshDescriptor and a NetworkIdentity, AddTo attaches and
        // returns a TransformSync whose sendRate starts at 10. The frame run afterwards lets it
        // start up before any send.
        var sync = NetAuthorityBehaviour.AddTo<TransformSync>(bus);
        Assert.Equal(10, sync.sendRate);
        EngineHost.RunFrames(1);

        // Two frames are stamped 1.0 at x = 0 and one at 1.1 at x = 10. Putting the transform back
        // at 0 means any later movement comes from the copy playing back these frames, not from
        // the assignment.
        sync.SendTransforms(1.0f);
        sync.SendTransforms(1.0f);
        bus.transform.position = new Vector3(10, 0, 0);
        sync.SendTransforms(1.1f);
        bus.transform.position = Vector3.zero;
        EngineHost.RunFrames(1);
        // One frame later x lies strictly inside 0.1..9.9, so the copy sits between the frames:
        // neither stuck at 0 nor snapped to 10.
        Assert.InRange(bus.transform.position.x, 0.1f, 9.9f);
        EngineHost.RunFrames(10);
        // Ten more frames settle it on the 1.1 frame's x = 10, to three decimals.
        Assert.Equal(10, bus.transform.position.x, 3);

        // Frames at 1.2 (x = 10) and 1.3 (x = 100) make a 90-unit jump between consecutive frames.
        sync.SendTransforms(1.2f);
        bus.transform.position = new Vector3(100, 0, 0);
        sync.SendTransforms(1.3f);
        bus.transform.position = new Vector3(10, 0, 0);
        // While SyncTime is at or before 1.1 the copy holds x = 10. On the first frame past it x
        // is exactly 100 with no in-between value, so the long jump is snapped rather than
        // interpolated.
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
        // A bare object with neither descriptor gets nothing, and AddTo returns null.
        Assert.Null(NetAuthorityBehaviour.AddTo<TransformSync>(new GameObject("Crate")));

        var bus = new GameObject("Articulated bus");
        bus.AddComponent<BellowsDescriptor>();
        var root = new GameObject("root");
        root.transform.SetParent(bus.transform);
        var front = new GameObject("front");
        front.transform.SetParent(root.transform);
        var back = new GameObject("back");
        back.transform.SetParent(root.transform);

        // Asking for a VehicleBellowSync returns null and leaves none on the bus. A TransformSync
        // appears instead, tracking the root's children in child order: front, then back.
        Assert.Null(NetAuthorityBehaviour.AddTo<VehicleBellowSync>(bus));
        Assert.Null(bus.GetComponent<VehicleBellowSync>());
        var sync = bus.GetComponent<TransformSync>();
        Assert.Equal(new[] { front.transform, back.transform }, sync.transformsToSync.ConvertAll(t => t.transform));

        sync.RemoveTransform(front.transform);
        sync.RemoveTransform(back.transform);
        // Removing the last tracked transform destroys the sync. Unity's overloaded == reports a
        // destroyed component as null, which a plain reference comparison would not.
        Assert.True(sync == null);
    }

    [Fact]
    public void ARigidbodyStateReadBackGivesTheCopyTheOwnersBodyAndPose()
    {
        Simulation.Start();
        var owner = new GameObject("Truck");
        var body = owner.AddComponent<Rigidbody>();
        var ownerSync = owner.AddComponent<VehicleRigidbodySync>();
        body.mass = 12000;
        body.drag = 0.1f;
        body.position = new Vector3(5, 1, -3);
        body.rotation = Quaternion.Euler(0, 30, 0);
        body.velocity = new Vector3(0, 0, 8);
        body.angularVelocity = new Vector3(0, 0.5f, 0);
        var writer = new NetworkWriter();
        // With initialState true the owner writes mass, drag, pose and both velocities, and
        // reports that it wrote.
        Assert.True(ownerSync.OnSerialize(writer, true));

        var copy = new GameObject("Truck copy");
        var copyBody = copy.AddComponent<Rigidbody>();
        // A fresh copy with its own Rigidbody reads the bytes back as an initial state and takes
        // on every written value.
        copy.AddComponent<VehicleRigidbodySync>().OnDeserialize(new NetworkReader(writer.ToArray()), true);

        Assert.Equal((12000f, 0.1f), (copyBody.mass, copyBody.drag));
        Assert.Equal(body.position, copyBody.position);
        Assert.Equal(body.rotation, copyBody.rotation);
        Assert.Equal(body.velocity, copyBody.velocity);
        Assert.Equal(body.angularVelocity, copyBody.angularVelocity);

        var unchanged = new NetworkWriter();
        // A later non-initial serialize with nothing changed reports false, yet still writes
        // exactly one byte.
        Assert.False(ownerSync.OnSerialize(unchanged, false));
        Assert.Equal(1, unchanged.ToArray().Length);
    }
}
