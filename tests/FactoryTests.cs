// notes/rest.md J19: objects created by type name through the container.
using TellaDor.Factories;
using TellaDor.Services.WorkFlow;
using Xunit;

public class FactoryTests
{
    [Fact]
    public void ObjectIsCreatedByTypeNameWithItsDependencies()
    {
        var sim = Simulation.Start();
        var factory = sim.Resolve<IPOFactory>();

        var probe = factory.Instantiate<FileInstallerProbe>("FileInstallerProbe, tests");

        Assert.Same(sim.Resolve<IWorkflowService>(), probe.Workflow);
        Assert.NotSame(probe, factory.Instantiate<FileInstallerProbe>("FileInstallerProbe, tests"));
    }
}
