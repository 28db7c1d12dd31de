// Error descriptors from the error codes file, and the error pop-up.
using HutongGames.PlayMaker;
using TellaDor;
using TellaDor.Exceptions;
using TellaDor.HUD;
using Xunit;

public class ErrorTests
{
    /// <summary>
    /// A first RaiseError moves the simulator FSM to its Error state with a one-button pop-up whose
    /// message shows the code and subcode as [20.1] plus the text; a second error raised afterwards
    /// leaves that pop-up in place and never reaches the log.
    /// </summary>
    [Fact]
    public void RaisedErrorReachesTheFsmOnceWithItsPopUp()
    {
        var sim = Simulation.Start();
        var fsm = sim.Resolve<FsmFactory>().GetSimulatorFsm().GetComponent<PlayMakerFSM>();

        sim.Resolve<IErrorHandler>().RaiseError(20, 1, "Action: Brake could not be found");
        var popUp = (PopUpData)fsm.FsmVariables.GetFsmObject("gLoginError").Value;
        sim.Resolve<IErrorHandler>().RaiseError(43, 1, "second");

        Assert.Equal("Error", fsm.ActiveStateName);
        Assert.Equal(1, popUp.buttons);
        Assert.Contains("[20.1]", popUp.message);
        Assert.Contains("Action: Brake could not be found", popUp.message);
        Assert.Equal(popUp, fsm.FsmVariables.GetFsmObject("gLoginError").Value);
        Assert.DoesNotContain(sim.Log, l => l.Contains("second"));
    }

    /// <summary>
    /// Known codes yield their descriptor with the raised text as the message; unknown codes get a
    /// fallback message and keep the raised text as the technical message.
    /// </summary>
    [Fact]
    public void ResolverReturnsTheDescriptorOrAFallback()
    {
        Simulation.Start();
        var resolver = new ErrorResolver();

        var known = resolver.GetErrorDescriptor(43, 1, "Plugin [X] not found");
        var unknown = resolver.GetErrorDescriptor(7, 7, "boom");

        Assert.True(known.MustInterrupExecution);
        Assert.Equal("Plugin [X] not found", known.ErrorMessage);
        Assert.Equal("Error description not found in errors file", unknown.ErrorMessage);
        Assert.Equal("boom", unknown.TechMessage);
        // The input-action exception carries its code and subcode joined by an underscore, 20_1.
        Assert.Equal("20_1", new InputActionException("Brake").FullErrorCode);
    }
}
