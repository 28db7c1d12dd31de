// The product installer picked by Product_Root / Product_Key.
using System.Linq;
using Xunit;

public class ProductCompositionTests
{
    [Fact]
    public void UnknownProductFallsBackToTheDefaultInstaller()
    {
        // An empty Product_Root leaves Product_Key to choose; for the key TruckPI the log names
        // the product Truck with no installer of its own, and the default installer binds
        // NetworkPhysicsManager.
        var sim = Simulation.Start(("Product_Root", ""), ("Product_Key", "TruckPI"));

        Assert.Contains("No hay instalador personalizado para el producto Truck", sim.Log);
        Assert.NotNull(sim.Resolve<NetworkPhysicsManager>());
    }

    [Fact]
    public void ProductRootWinsOverProductKey()
    {
        // A non-empty Product_Root is used instead of Product_Key: Empty has an installer, so no
        // fallback is logged and the default bindings are absent.
        var sim = Simulation.Start(("Product_Root", "Empty"), ("Product_Key", "Default"));

        Assert.DoesNotContain(sim.Log, line => line.StartsWith("No hay instalador"));
        Assert.False(sim.Container.HasBinding<NetworkPhysicsManager>());
    }

    [Fact]
    public void ProductFileAddsItsBindings()
    {
        var sim = Simulation.Start(("ProductConfigPath", Simulation.Data("product-bindings.xml")));

        // The workflow the container injects into the probe shows that the product file's bindings
        // were installed.
        Assert.IsType<TellaDor.Services.WorkFlow.WorkflowService>(sim.Resolve<FileInstallerProbe>().Workflow);
    }

    [Fact]
    public void UnreadableProductFileIsLoggedAndTheStartGoesOn()
    {
        var sim = Simulation.Start(("ProductConfigPath", Simulation.Data("missing.xml")));

        Assert.Contains(sim.Log, line => line.Contains("missing.xml"));
        // A missing product file is logged by its name, and the start still reaches a ready
        // orchestrator.
        Assert.True(sim.Resolve<TellaDor.Services.IOrchestrator>().OrchestratorReady);
    }
}

/// <summary>A type for the product file to bind.</summary>
public class FileInstallerProbe
{
    /// <summary>
    /// The container fills this constructor, so Workflow shows which IWorkflowService the product
    /// file's bindings supplied.
    /// </summary>
    public FileInstallerProbe(TellaDor.Services.WorkFlow.IWorkflowService workflow) { Workflow = workflow; }
    public TellaDor.Services.WorkFlow.IWorkflowService Workflow { get; }
}
