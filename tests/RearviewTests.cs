// notes/rest.md J22 (rear-view configuration asset and dummy rear-view service).
using TellaDor.Dynadvert.Services;
using TellaDor.Services;
using Xunit;

public class RearviewTests
{
    [Fact]
    public void DummyRearviewServiceIsReadyForTheSceneAndOffersNothing()
    {
        var sim = Simulation.Start();
        IRearviewService service = sim.Container.Instantiate<DummyRearviewService>();
        IService readyService = null;
        service.OnServiceReady += s => readyService = s;

        service.InitializeInScene(null);
        Assert.True(service.IsServiceReady);
        Assert.Same(service, readyService);
        Assert.Null(service.GetConfigurations());
        Assert.Null(((DummyRearviewService)service).GetRearviewCameras());
        Assert.False(((DummyRearviewService)service).CheckMirrorsRegulation());

        service.OnExerciseEndInScene();
        Assert.False(service.IsServiceReady);
    }
}
