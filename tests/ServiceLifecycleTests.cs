// Services report ready, or raise their error through the error handler.
using System.Linq;
using TellaDor.Services;
using TellaDor.Services.WorkFlow;
using Xunit;

public class ServiceLifecycleTests
{
    [Fact]
    public void GlobalServicesAreInitializedByTheLoaderAndReportReady()
    {
        // Start returns only after the loader has brought every global service to ready; the
        // context service also announces itself in the log.
        var sim = Simulation.Start();

        Assert.True(sim.Resolve<IWorkflowService>().IsServiceReady);
        Assert.True(sim.Resolve<ILocalizationService>().IsServiceReady);
        Assert.Contains("Service ready [TellaDor.Services.ContextService]", sim.Log);
    }

    [Fact]
    public void FailingSceneServiceRaisesItsErrorAndTheLoadWaits()
    {
        // This product configuration brings in a scene service that fails during its init. The
        // exception reaches the crash log with its message, and the orchestrator never becomes
        // ready.
        var sim = Simulation.Start(("ProductConfigPath", Simulation.Data("test-scene-service.xml")));

        Assert.Contains(sim.Log, l => l.StartsWith("[Crash log] Exception 999999") && l.Contains("test init error"));
        Assert.False(sim.Resolve<IOrchestrator>().OrchestratorReady);
    }
}
