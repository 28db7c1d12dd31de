// Wire messages carried by the message service's host loopback: each is written and read back.
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

public class NetworkMessageTests
{
    /// <summary>Sends the message from the host's server to its own client and returns what the client read.</summary>
    internal static T Loopback<T>(Simulation sim, NetMessageType type, BaseNetMessage message) where T : BaseNetMessage, new()
    {
        var network = sim.Resolve<INetworkService>();
        network.Connection ??= new NetworkConnection();
        var messages = sim.Resolve<INetworkMessageService>();
        T received = null;
        var id = messages.RegisterClientMessageHandler<T>(type, m => received = (T)m);
        messages.ServerSendMessageToClient(network.Connection, type, message);
        messages.UnRegisterClientMessageHandler(id);
        return received;
    }

    [Fact]
    public void UnloadZoneStatusReachesTheClient()
    {
        var sim = Simulation.Start();
        var sent = new UnloadZonesStatusNetMessage();
        sent.Data.zonesData = new[] { new UnloadZonesStatusData.ZoneData { id = 3, value = 2.5f }, new UnloadZonesStatusData.ZoneData { id = 7, value = 0.25f } };

        var received = Loopback<UnloadZonesStatusNetMessage>(sim, NetMessageType.ENVIRONMENT_EVENT, sent);

        Assert.Equal(sent.Data.zonesData, received.Data.zonesData);
    }

    [Fact]
    public void InfractionsExerciseParametersAndModifiersKeepTheirValues()
    {
        var sim = Simulation.Start();
        var infraction = new InfractionNetMessage();
        infraction.AddData(12, 3, "speeding", 41.5f, 250);
        var readInfraction = Loopback<InfractionNetMessage>(sim, NetMessageType.PI_EVENT, infraction);
        Assert.Equal((12, 3, "speeding", 41.5f, 250), (readInfraction.Data.infractionId, readInfraction.Data.categoryId, readInfraction.Data.locution, readInfraction.Data.time, readInfraction.Data.points));

        var points = Loopback<InfractionPointsNetMessage>(sim, NetMessageType.PI_EVENT, new InfractionPointsNetMessage(40000, 90));
        Assert.Equal((40000 - 65536, 90), (points.SecurityPoints, points.EfficiencyPoints));

        var template = new ExerciseTemplate { Id = "T1" };
        var exercise = new ExerciseConfiguration(template) { Id = "E1", Title = "Dump", Description = "Unload at the crusher" };
        var parameters = new Dictionary<string, string> { ["WEIGHT_CHARGE"] = "0.50", ["SCENARIO"] = "quarry" };
        var readExercise = Loopback<ExerciseParametersNetMessage>(sim, NetMessageType.CLIENT_SEND_INITIALCONFIGURATION, new ExerciseParametersNetMessage(exercise, parameters));
        Assert.Equal(("T1", "E1", "Dump", "Unload at the crusher"), (readExercise.ExerciseConfiguration.ExerciseTemplate.Id, readExercise.ExerciseConfiguration.Id, readExercise.ExerciseConfiguration.Title, readExercise.ExerciseConfiguration.Description));
        Assert.Equal(parameters, readExercise.ExerciseParameters);

        var weather = Loopback<ChangeEnvironmentWeatherNetMessage>(sim, NetMessageType.ENVIRONMENT_EVENT,
            new ChangeEnvironmentWeatherNetMessage(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.RAINY));
        Assert.Equal(TellaDor.Services.EnvironmentService.EnvironmentParams.TWeather.RAINY, weather.modifierType);
    }

    [Fact]
    public void ASurfaceMapChunkCarriesOnlyItsOwnPixels()
    {
        var sim = Simulation.Start();
        var chunk = Loopback<DefSurfInitialStatusMessage>(sim, NetMessageType.DEFORMABLEMESH_INITIALSTATUS, new DefSurfInitialStatusMessage(4, 100, 2, new[] { 0.5f, 0.25f, 1f }));
        Assert.Equal((4, 100), (chunk.id, chunk.pixelsLength));
        Assert.Equal(new[] { 0.5f, 0.25f }, chunk.texture);
    }
}
