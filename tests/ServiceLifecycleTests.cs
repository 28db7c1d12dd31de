// Services report ready, or raise their error through the error handler.
using System.Collections.Generic;
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.WorkFlow;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

public class ServiceLifecycleTests
{
    [Fact]
    public void GlobalServicesAreInitializedByTheLoaderAndReportReady()
    {
        var sim = Simulation.Start();

        Assert.True(sim.Resolve<IWorkflowService>().IsServiceReady);
        Assert.True(sim.Resolve<ILocalizationService>().IsServiceReady);
        Assert.Contains("Service ready [TellaDor.Services.ContextService]", sim.Log);
    }

    [Fact]
    public void FailingSceneServiceRaisesItsErrorAndTheLoadWaits()
    {
        // The test's product configuration adds a scene service whose start fails.
        var sim = Simulation.Start(("ProductConfigPath", Simulation.Data("test-scene-service.xml")));

        // The error reaches the crash log with its code and message, and the orchestrator stays
        // not ready.
        Assert.Contains(sim.Log, l => l.StartsWith("[Crash log] Exception 999999") && l.Contains("test init error"));
        Assert.False(sim.Resolve<IOrchestrator>().OrchestratorReady);
    }

    [Fact]
    public void ASceneLoadedWithBindingsGetsThemBeforeAndAfterItsInstallers()
    {
        var sim = Simulation.Start();
        var calls = new List<(string, DiContainer)>();
        SceneContext loaded = null;
        void OnLoaded(Scene scene, LoadSceneMode mode)
        {
            // The handler removes itself, so only the level load reaches it.
            SceneManager.sceneLoaded -= OnLoaded;
            SceneManager.SetActiveScene(scene);
            // The context added here is the one whose container both callbacks must receive.
            loaded = new GameObject("SceneContext").AddComponent<SceneContext>();
        }
        SceneManager.sceneLoaded += OnLoaded;
        sim.Scene.StartCoroutine(ZenjectAsyncLoadLevel.LoadScene("Level", true, c => calls.Add(("pre", c)), c => calls.Add(("post", c))));
        EngineHost.RunFrames(3);

        // The pre callback comes before the post one, and both get that context's container.
        Assert.Equal(new[] { ("pre", loaded.Container), ("post", loaded.Container) }, calls);
    }
}
