// The orchestrator's plugin pipeline.
using System.Collections.Generic;
using HutongGames.PlayMaker;
using TellaDor;
using TellaDor.HUD;
using TellaDor.Services;
using Xunit;

public class OrchestratorTests
{
    [Fact]
    public void ConfiguredPluginsComeUpAndTheOrchestratorIsReady()
    {
        // Simulation.Start runs the configured plugins. Once they are up, the log records the
        // services loader plugin and the context service is ready.
        var sim = Simulation.Start();
        var orchestrator = sim.Resolve<IOrchestrator>();

        Assert.True(orchestrator.OrchestratorReady);
        Assert.Contains(sim.Log, l => l.StartsWith("Map [TellaDor.Services.Orchestrator.Plugins.IServicesLoaderPlugin]"));
        Assert.True(sim.Resolve<IContextService>().IsServiceReady);
    }

    [Fact]
    public void FinalizeEndsSubscribersThenDisposesAndCallsBack()
    {
        var sim = Simulation.Start();
        var orchestrator = sim.Resolve<IOrchestrator>();
        var calls = new List<string>();
        // The subscriber appends scene. The finalize call must run every subscriber before its own
        // callback and then log that the scene orchestrator was disposed.
        orchestrator.SubscribeFinalizeInScene(new Finalizer(calls));

        orchestrator.InvokeFinalizeInScene(() => calls.Add("finalized"));

        Assert.Equal(new[] { "scene", "finalized" }, calls);
        Assert.Contains(sim.Log, l => l.Contains("Dispose Scene Orchestrator"));
    }

    [Fact]
    public void MissingPluginRaisesError43AndStopsTheLoad()
    {
        // The plugin list names a type that is not a plugin, so loading stops without becoming
        // ready. The GUI service shows the not found message and the simulator FSM enters its
        // Error state.
        var sim = Simulation.Start(("Orchestrator_Plugins",
            "TellaDor.Services.Orchestrator.Plugins.IServicesLoaderPlugin, TellaDor.Services.IRebootable"));
        var orchestrator = sim.Resolve<IOrchestrator>();

        Assert.False(orchestrator.OrchestratorReady);
        var gui = sim.Resolve<PseudoSimescarGUIService>();
        Assert.Equal("Plugin [TellaDor.Services.IRebootable] not found", gui.LastMessage.message);
        var fsm = sim.Resolve<FsmFactory>().GetSimulatorFsm().GetComponent<PlayMakerFSM>();
        Assert.Equal("Error", fsm.Fsm.ActiveStateName);
    }

    /// <summary>
    /// Records its FinalizeInScene call as scene in the list it shares with the test.
    /// </summary>
    private class Finalizer : IFinalizeInScene
    {
        private readonly List<string> calls;
        public Finalizer(List<string> calls) { this.calls = calls; }
        public void FinalizeInScene() => calls.Add("scene");
    }
}
