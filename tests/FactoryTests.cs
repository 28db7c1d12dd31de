// Objects created by type name through the container.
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

        // The assembly-qualified type name is created with its dependencies taken from the
        // container, so the probe's Workflow is the same service instance, while each call builds
        // a new object.
        var probe = factory.Instantiate<FileInstallerProbe>("FileInstallerProbe, tests");

        Assert.Same(sim.Resolve<IWorkflowService>(), probe.Workflow);
        Assert.NotSame(probe, factory.Instantiate<FileInstallerProbe>("FileInstallerProbe, tests"));
    }

    [Fact]
    public void LoginFsmIsInstantiatedFromResourcesForEveryProduct()
    {
        var sim = Simulation.Start();
#pragma warning disable 612
        var factory = sim.Resolve<TellaDor.Login.IExtendedLoginFsmFactory>();
#pragma warning restore 612

        // The default arguments give the instantiated login FSM clone, which carries a PlayMaker
        // FSM; another product key and language give a new object on every call.
        var login = factory.CreateLoginFSM();

        Assert.Equal("UserInstructorLoginFSM(Clone)", login.name);
        Assert.NotNull(login.GetComponent<PlayMakerFSM>());
        Assert.NotSame(login, factory.CreateLoginFSM("OTHER", "en"));
    }
}
