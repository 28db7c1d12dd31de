// Object creation, the entity cache, coroutines and the entity pool.
using System.Collections.Generic;
using System.Linq;
using MovementEffects;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class ObjectCreationTests
{
    /// <summary>
    /// Registers a bare GameObject under the name plus .prefab, where SafeCreate finds the entity
    /// by name.
    /// </summary>
    private static GameObject BundlePrefab(string name)
    {
        var prefab = new GameObject(name);
        Resources.Register(name + ".prefab", prefab);
        return prefab;
    }

    [Fact]
    public void SafeCreateLoadsTheEntityFromTheBundlesAndFiresCallbackAndEvent()
    {
        var sim = Simulation.Start();
        BundlePrefab("Cone");
        var creation = sim.Resolve<IGameObjectCreationService>();
        var created = new List<GameObject>();
        creation.OnGameObjectCreation += created.Add;
        GameObject received = null;

        // SafeCreate does not call back during the call. Within two frames the callback and the
        // OnGameObjectCreation event get the same instance, and the entity is reported available
        // from then on.
        creation.SafeCreate("Cone", go => received = go);
        Assert.Null(received);
        EngineHost.RunFrames(2);

        Assert.NotNull(received);
        Assert.Equal("Cone", received.name.RemoveCloneSuffix());
        Assert.Equal(new[] { received }, created);
        Assert.True(creation.IsEntityAvailable("Cone"));
    }

    [Fact]
    public void TwoSafeCreatesOfAnEntityStillLoadingGetOneInstanceEach()
    {
        var sim = Simulation.Start();
        BundlePrefab("Cone");
        var creation = sim.Resolve<IGameObjectCreationService>();
        var created = new List<GameObject>();
        creation.OnGameObjectCreation += created.Add;
        var received = new List<GameObject>();

        // Two requests made while the entity is still loading each get a separate instance. The
        // event fires in the same order as the callbacks.
        creation.SafeCreate("Cone", received.Add);
        creation.SafeCreate("Cone", received.Add);
        EngineHost.RunFrames(2);

        Assert.Equal(2, received.Distinct().Count());
        Assert.Equal(received, created);
    }

    [Fact]
    public void PooledEntitiesAreCreatedByNameAndReusedOnceReleased()
    {
        var sim = Simulation.Start();
        BundlePrefab("Barrier");
        var creation = sim.Resolve<IGameObjectCreationService>();
        // The entity is loaded through SafeCreate first, because Create is then called without
        // waiting for any frames.
        creation.SafeCreate("Barrier", go => { });
        EngineHost.RunFrames(2);

        // With nothing released, each Create returns a new instance named Barrier(Clone).
        var first = creation.Create("Barrier");
        var second = creation.Create("Barrier");
        Assert.NotSame(first, second);
        Assert.Equal("Barrier(Clone)", second.name);

        // Release deactivates the instance and keeps it for reuse. The next Create hands back that
        // same object, active again.
        creation.Release(second);
        Assert.False(second.activeSelf);
        var again = creation.Create("Barrier");
        Assert.Same(second, again);
        Assert.True(again.activeSelf);
    }

    [Fact]
    public void NetCreateOnTheHostAnswersTheRequestByIdWithTheSpawnedObject()
    {
        var sim = Simulation.Start();
        // The prefab's asset id is registered in ClientScene.prefabs. Together with a connection
        // and an active NetworkServer, this lets NetCreate spawn as the host.
        var prefab = new GameObject("Truck");
        prefab.AddComponent<NetworkIdentity>().assetId = NetworkHash128.Parse("truck");
        EngineHost.MakeAsset(prefab);
        ClientScene.prefabs[prefab.GetComponent<NetworkIdentity>().assetId] = prefab;
        sim.Resolve<INetworkService>().Connection = new NetworkConnection();
        NetworkServer.active = true;
        try
        {
            var creation = sim.Resolve<IGameObjectCreationService>();
            var netCreated = new List<GameObject>();
            creation.OnNetGameObjectCreation += netCreated.Add;
            GameObject received = null;

            // On the host, NetCreate calls back before returning, passing a spawned copy that
            // already has a netId and that was also passed to OnNetGameObjectCreation.
            creation.NetCreate(prefab, go => received = go);

            Assert.NotNull(received);
            Assert.NotSame(prefab, received);
            Assert.False(received.GetComponent<NetworkIdentity>().netId.IsEmpty());
            Assert.Equal(new[] { received }, netCreated);
        }
        finally
        {
            // NetworkServer.active and ClientScene.prefabs are static, so they are reset here even
            // when an assertion fails.
            NetworkServer.active = false;
            ClientScene.prefabs.Clear();
        }
    }

    [Fact]
    public void StoppingOneCallersRoutinesLeavesAnothersRunning()
    {
        var sim = Simulation.Start();
        var coroutines = sim.Resolve<ICoroutineService>();
        // The two objects only serve as owner keys. Count adds one step per frame for as long as
        // it runs.
        object first = new object(), second = new object();
        int firstSteps = 0, secondSteps = 0;
        IEnumerator<float> Count(System.Action step) { while (true) { step(); yield return CoroutineUtils.WaitForTheNextFrame(); } }

        coroutines.StartCoroutine(first, Count(() => firstSteps++));
        coroutines.StartCoroutine(second, Count(() => secondSteps++));
        // The service keeps one Timing component per owner on its own GameObject, so two owners
        // give two components.
        var host = ((Component)coroutines).gameObject;
        Assert.Equal(2, host.GetComponents<Timing>().Length);
        EngineHost.RunFrames(3);
        // One frame after the stop, the first counter is frozen while the second keeps gaining one
        // per frame. The first owner's Timing component is removed.
        coroutines.StopAllCoroutines(first);
        EngineHost.RunFrames(1);
        int stoppedAt = firstSteps, secondAt = secondSteps;
        EngineHost.RunFrames(3);

        Assert.Equal(stoppedAt, firstSteps);
        Assert.Equal(secondAt + 3, secondSteps);
        Assert.Single(host.GetComponents<Timing>());
    }
}
