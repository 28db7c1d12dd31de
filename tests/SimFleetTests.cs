// notes/services1.md J31: SimFleet licence and hardware checks.
using TellaDor.Configuration;
using TellaDor.Exceptions;
using TellaDor.Services.Simfleet;
using Xunit;

public class SimFleetTests
{
    [Fact]
    public void TheLicenceCheckRunsItsTransactionAndIsRefused()
    {
        var sim = Simulation.Start();
        var check = new CheckSimWS(sim.Resolve<ICerberus>(), sim.Resolve<ErrorResolver>(), sim.Resolve<IConfiguration>());

        var result = check.Call();

        Assert.True(result.IsError);
        Assert.Equal(("33", "5101", true), (result.GroupErrorCode, result.ErrorCode, result.HasToInterrupt));
        Assert.Contains("licence refused", result.ErrorMessage);
        Assert.Equal("ws_generic_Finished", check.StateMessage);
        Assert.Contains(sim.Log, l => l.StartsWith("CheckSimWS") && l.Contains("EXECUTE:False"));
    }

    [Fact]
    public void WithWebServicesOffTheFakeResponseIsReadAndStillRefused()
    {
        var sim = Simulation.Start(("Configuration_EnableWebServices", "0"), ("fakeGetSerialNumberResponse", "<Serial>OK</Serial>"));

        var result = new GetSerialNumberWS(sim.Resolve<ICerberus>(), sim.Resolve<ErrorResolver>(), sim.Resolve<IConfiguration>()).Call();

        Assert.True(result.IsError);
        Assert.Equal("5401", result.ErrorCode);
        var parameters = new CheckParametersWS(sim.Resolve<ICerberus>(), sim.Resolve<ErrorResolver>(), sim.Resolve<IConfiguration>()).Call();
        Assert.Equal("5501", parameters.ErrorCode);
    }
}
